/*
 * Wraps the MultiCam native API in static methods. Each calls one native function and turns its
 * status into a bool through CheckSuccess, which leaves the latest message in the shared
 * m_last_error. Initial opens the driver once and remembers that it did; the private singleton's
 * finalizer closes the driver if it was opened. Create and Delete manage instances. The SetParam
 * and GetParam overloads cover integer, string, floating, instance, pointer and 64-bit values,
 * addressed by numeric id or by name. RegisterCallback, WaitSignal and GetSignalInfo expose the
 * signalling calls. Because all state is static, every caller shares one driver session and one
 * LastError, which reflects whichever call ran last.
 */
using System;
using System.Runtime.InteropServices;

using mjUtility.LogF;

namespace mjAutomationTools
{
    public sealed class mjMultiCamWrapper
    {
        /*---------------------------------------------------------------------*/
        #region Static
        /*---------------------------------------------------------------------*/
        static mjMultiCamWrapper m_instance = new mjMultiCamWrapper();

        /// <summary>
        /// Set only by a successful Initial and never cleared here, so repeated Initial calls
        /// return true without reopening the driver.
        /// </summary>
        static bool m_initialized;
        /// <summary>
        /// Overwritten by every wrapped call, with "N/A" on success or an action-prefixed message
        /// on failure.
        /// </summary>
        static string m_last_error;

        public static string LastError { get { return m_last_error; } }

        /// <summary>
        /// Capacity passed to the driver for string results; buffers are allocated one byte larger
        /// than this.
        /// </summary>
        const int MAX_VALUE_LENGTH = 1024;
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Constructor - Destructor
        /*---------------------------------------------------------------------*/
        private mjMultiCamWrapper()
        {
            // Runs once, from the static field initializer, before any static method of the class
            // executes.
            m_initialized = false;
            m_last_error = "N/A";
        }

        ~mjMultiCamWrapper()
        {
            //	release the MultiCam driver
            if (m_initialized)
            {
                CheckSuccess(Euresys.MultiCam.MC.NativeMethods.McCloseDriver(),
                    "Cannot close MultiCam driver");
            }
        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Functions
        /*---------------------------------------------------------------------*/
        static bool CheckSuccess(Int32 status, string action)
        {
            // Zero is success; any other status is treated as an error whose magnitude selects the
            // message.
            if (status == 0)
            {
                m_last_error = "N/A";
                return true;
            }
            else
            {
                // Example: a status of -5 gives err_code 5.
                UInt32 err_code = Convert.ToUInt32(Math.Abs(status));
                // The message buffer is freed below on both lookup outcomes, just before returning
                // false.
                IntPtr err_message_buff = Marshal.AllocHGlobal(MAX_VALUE_LENGTH + 1);
                // The message is read as a string parameter whose id is a fixed base plus
                // err_code; if that lookup itself fails, the text falls back to Unknown error.
                if (Euresys.MultiCam.MC.NativeMethods.McGetParamStr(
                    0x20000000u, 0x188000u + err_code,
                    err_message_buff, MAX_VALUE_LENGTH) != 0)
                    m_last_error = action + " : " + "Unknown error";
                else
                    m_last_error = action + " : " + Marshal.PtrToStringAnsi(err_message_buff);
                Marshal.FreeHGlobal(err_message_buff);
                return false;
            }
        }

        public static bool Initial()
        {
            // The first success sets m_initialized and later calls skip the native open; a failure
            // leaves it false, so the next call tries again.
            if (m_initialized)
                return true;

            bool success = CheckSuccess(Euresys.MultiCam.MC.NativeMethods.McOpenDriver(IntPtr.Zero),
                "Cannot open MultiCam driver");
            if (success)
                m_initialized = true;
            return success;
        }

        public static bool Create(UInt32 model_instance, out UInt32 instance)
        {
            // On success, instance holds the new handle; the failure message names the model id
            // given.
            return CheckSuccess(Euresys.MultiCam.MC.NativeMethods.McCreate(model_instance, out instance),
                String.Format("Cannot create '{0}' instance", model_instance));
        }

        public static bool Create(String model_name, out UInt32 instance)
        {
            // Same as the id overload, but the model is chosen by name and the name appears in the
            // failure message.
            return CheckSuccess(Euresys.MultiCam.MC.NativeMethods.McCreateNm(model_name, out instance),
                String.Format("Cannot create '{0}' instance", model_name));
        }

        public static bool Delete(UInt32 instance)
        {
            // Takes a handle from Create; the failure message includes the handle number.
            return CheckSuccess(Euresys.MultiCam.MC.NativeMethods.McDelete(instance),
                String.Format("Cannot delete '{0}' instance", instance));
        }

        /*---------------------------------------------------------------------*/
        #region Set Paramter
        /*---------------------------------------------------------------------*/
        public static bool SetParam(UInt32 instance, UInt32 parameter_id, Int32 value)
        {
            // Each SetParam overload chooses the native setter by value type and by whether the
            // parameter is given by id or by name; the failure message records both the parameter
            // and the value.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamInt(instance, parameter_id, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_id, value));
        }

        public static bool SetParam(UInt32 instance, String parameter_name, Int32 value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamNmInt(instance, parameter_name, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_name, value));
        }

        public static bool SetParam(UInt32 instance, UInt32 parameter_id, String value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamStr(instance, parameter_id, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_id, value));
        }

        public static bool SetParam(UInt32 instance, String parameter_name, String value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamNmStr(instance, parameter_name, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_name, value));
        }

        public static bool SetParam(UInt32 instance, UInt32 parameter_id, double value)
        {
            // A double goes through the Float setter; there is no single-precision overload.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamFloat(instance, parameter_id, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_id, value));
        }

        public static bool SetParam(UInt32 instance, String parameter_name, double value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamNmFloat(instance, parameter_name, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_name, value));
        }

        public static bool SetParam(UInt32 instance, UInt32 parameter_id, UInt32 value)
        {
            // UInt32 values are routed to McSetParamInst, and the matching GetParam overload reads
            // them back with McGetParamInst.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamInst(instance, parameter_id, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_id, value));
        }

        public static bool SetParam(UInt32 instance, String parameter_name, UInt32 value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamNmInst(instance, parameter_name, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_name, value));
        }

        public static bool SetParam(UInt32 instance, UInt32 parameter_id, IntPtr value)
        {
            // An IntPtr value goes to McSetParamPtr; its message prints the pointer's numeric
            // value.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamPtr(instance, parameter_id, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_id, value));
        }

        public static bool SetParam(UInt32 instance, String parameter_name, IntPtr value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamNmPtr(instance, parameter_name, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_name, value));
        }

        public static bool SetParam(UInt32 instance, UInt32 parameter_id, Int64 value)
        {
            // Int64 values use the 64-bit setter, so they are never narrowed to 32 bits here.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamInt64(instance, parameter_id, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_id, value));
        }

        public static bool SetParam(UInt32 instance, String parameter_name, Int64 value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McSetParamNmInt64(instance, parameter_name, value),
                String.Format("Cannot set parameter '{0}' to value '{1}'", parameter_name, value));
        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Get Paramter
        /*---------------------------------------------------------------------*/
        public static bool GetParam(UInt32 instance, UInt32 parameter_id, out Int32 value)
        {
            // Each getter mirrors a setter; the out value is whatever the native call wrote, and
            // the failure message names only the parameter.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamInt(instance, parameter_id, out value),
                String.Format("Cannot get parameter '{0}'", parameter_id));
        }

        public static bool GetParam(UInt32 instance, String parameter_name, out Int32 value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamNmInt(instance, parameter_name, out value),
                String.Format("Cannot get parameter '{0}'", parameter_name));
        }

        public static bool GetParam(UInt32 instance, UInt32 parameter_id, out String value)
        {
            // The string getters allocate unmanaged memory for the result and free it in finally,
            // so the buffer is released even if marshalling throws.
            IntPtr value_buff = Marshal.AllocHGlobal(MAX_VALUE_LENGTH + 1);
            bool return_value;
            try
            {
                // The driver is told MAX_VALUE_LENGTH as its capacity, one byte less than the
                // allocation.
                return_value = CheckSuccess(
                    Euresys.MultiCam.MC.NativeMethods.McGetParamStr(instance, parameter_id, value_buff, MAX_VALUE_LENGTH),
                    String.Format("Cannot get parameter '{0}'", parameter_id));
                // PtrToStringAnsi copies the text up to the first zero byte into a managed string
                // before the buffer is freed.
                value = Marshal.PtrToStringAnsi(value_buff);
            }
            finally
            {
                Marshal.FreeHGlobal(value_buff);
            }
            return return_value;
        }
        public static bool GetParam(UInt32 instance, String parameter_name, out String value)
        {
            IntPtr value_buff = Marshal.AllocHGlobal(MAX_VALUE_LENGTH + 1);
            bool return_value;
            try
            {
                // Same buffer handling as the id overload, with the parameter looked up by name.
                return_value = CheckSuccess(
                    Euresys.MultiCam.MC.NativeMethods.McGetParamNmStr(instance, parameter_name, value_buff, MAX_VALUE_LENGTH),
                    String.Format("Cannot get parameter '{0}'", parameter_name));
                value = Marshal.PtrToStringAnsi(value_buff);
            }
            finally
            {
                Marshal.FreeHGlobal(value_buff);
            }
            return return_value;
        }

        public static bool GetParam(UInt32 instance, UInt32 parameter_id, out double value)
        {
            // Reads a double through McGetParamFloat, the counterpart of the Float setter.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamFloat(instance, parameter_id, out value),
                String.Format("Cannot get parameter '{0}'", parameter_id));
        }

        public static bool GetParam(UInt32 instance, String parameter_name, out double value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamNmFloat(instance, parameter_name, out value),
                String.Format("Cannot get parameter '{0}'", parameter_name));
        }

        public static bool GetParam(UInt32 instance, UInt32 parameter_id, out UInt32 value)
        {
            // Reads values stored through McSetParamInst.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamInst(instance, parameter_id, out value),
                String.Format("Cannot get parameter '{0}'", parameter_id));
        }

        public static bool GetParam(UInt32 instance, String parameter_name, out UInt32 value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamNmInst(instance, parameter_name, out value),
                String.Format("Cannot get parameter '{0}'", parameter_name));
        }

        public static bool GetParam(UInt32 instance, UInt32 parameter_id, out IntPtr value)
        {
            // The pointer returned refers to driver-owned memory; this wrapper neither copies nor
            // frees it.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamPtr(instance, parameter_id, out value),
                String.Format("Cannot get parameter '{0}'", parameter_id));
        }

        public static bool GetParam(UInt32 instance, String parameter_name, out IntPtr value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamNmPtr(instance, parameter_name, out value),
                String.Format("Cannot get parameter '{0}'", parameter_name));
        }

        public static bool GetParam(UInt32 instance, UInt32 parameter_id, out Int64 value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamInt64(instance, parameter_id, out value),
                String.Format("Cannot get parameter '{0}'", parameter_id));
        }

        public static bool GetParam(UInt32 instance, String parameter_name, out Int64 value)
        {
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetParamNmInt64(instance, parameter_name, out value),
                String.Format("Cannot get parameter '{0}'", parameter_name));
        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Callback Function
        /*---------------------------------------------------------------------*/
        public static bool RegisterCallback(UInt32 instance, Euresys.MultiCam.MC.CALLBACK callback_function, uint context)
        {
            // The delegate passed here must stay referenced by the caller, which mjMono16KCamera
            // does by holding it in a field; context is handed to the driver unchanged.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McRegisterCallback(instance, callback_function, context),
                "Cannot register callback");
        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Signal Function
        /*---------------------------------------------------------------------*/
        public static bool WaitSignal(uint instance, int signal, uint timeout, out Euresys.MultiCam.MC.SIGNALINFO info)
        {
            // Waits in native code for the given signal with the given timeout and fills info; any
            // nonzero status becomes false with the fixed WaitSignal message.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McWaitSignal(instance, signal, timeout, out info),
                "WaitSignal error");
        }

        public static bool GetSignalInfo(uint instance, int signal, out Euresys.MultiCam.MC.SIGNALINFO info)
        {
            // Fills info for the given signal; the failure message does not include the signal
            // number.
            return CheckSuccess(
                Euresys.MultiCam.MC.NativeMethods.McGetSignalInfo(instance, signal, out info),
                "Cannot get signal information");
        }

        /*---------------------------------------------------------------------*/
        #endregion
        #endregion
    }
}
