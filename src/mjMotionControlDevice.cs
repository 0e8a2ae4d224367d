/*
 * Abstract base for a multi-axis motion card, addressed by axis number from 0 to MaxAxisNum-1.
 * Concrete subclasses supply the motion, position and status operations and build the IO pin
 * lists. The base stores home and move speeds per axis, checks axis ranges, and forwards
 * output-pin changes to OutputSwitch. Initial runs the base control-device setup first and creates
 * IO pins only when the IOControlEnabled key is true.
 */
using System;

using mjUtility.IniF;

namespace mjAutomationTools
{
    public abstract class mjMotionControlDevice : mjControlDevice
    {
        protected int m_max_axis_num;
        protected mjMotionDeviceType m_device_type;

        protected mjMotionSpeedParam[] m_axis_home_speed;
        protected mjMotionSpeedParam[] m_axis_move_speed;

        protected mjInputPins m_input_pins;
        protected mjOutputPins m_output_pins;

        /// <summary>
        /// Read in Initial. When false, CreateIOPinList is not called and both pin lists stay
        /// empty.
        /// </summary>
        protected bool m_io_control_enabled;
        
        protected abstract void CreateIOPinList();

        protected abstract bool RefreshOutputStatus();
        protected abstract bool OutputSwitch(int pin_id, bool on);

        public int MaxAxisNum
        {
            get { return m_max_axis_num; }
        }

        public mjMotionDeviceType DeviceType
        {
            get { return m_device_type; }
        }

        public mjInputPins InputPins
        {
            get { return m_input_pins; }
        }

        public mjOutputPins OutputPins
        {
            get { return m_output_pins; }
        }

        /// <summary>
        /// DO 狀態改變時的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnDOChanged(object sender, EventArgs e)
        {
            var pin = sender as mjOutputPin;

            OutputSwitch(pin.DevicePinNo, pin.On);
        }

        public abstract bool ServoOn(int axis_id, bool on);
        public abstract bool HomeMove(int axis_id);
        public abstract bool T_MoveRelative(int axis_id, int distance);
        public abstract bool T_MoveAbsolute(int axis_id, int position);
        public abstract bool S_MoveRelative(int axis_id, int distance);
        public abstract bool S_MoveAbsolute(int axis_id, int position);
        public abstract bool DecelerateStop(int axis_id);
        public abstract bool EmergencyStop(int axis_id);
        public abstract bool Reset(int axis_id);
        public abstract bool IsMotionDone(int axis_id);
        public abstract bool ResetPosition(int axis_id);
        public abstract bool GetPosition(int axis_id, out int pos);
        public abstract bool GetCommand(int axis_id, out int cmd);

        public abstract bool RefreshAxisStatus(mjMotionAxis axis);
        public abstract bool RefreshInputStatus();

        /// <summary>
        /// Both speed arrays get one slot per axis and start with null entries. A negative count
        /// makes the array allocation throw.
        /// </summary>
        public mjMotionControlDevice(bool online, int max_axis_num) : base(online)
        {
            m_max_axis_num = max_axis_num;
            m_axis_home_speed = new mjMotionSpeedParam[m_max_axis_num];
            m_axis_move_speed = new mjMotionSpeedParam[m_max_axis_num];
            m_input_pins = new mjInputPins();
            m_output_pins = new mjOutputPins();
        }

        ~mjMotionControlDevice()
        {
            m_input_pins.Clear();
            m_output_pins.Clear();
        }

        public override bool Initial(SectionData section_data)
        {
            // If the base setup fails, the IO flag is not read and no pins are created.
            if (!base.Initial(section_data))
            {
                return false;
            }

            m_io_control_enabled = section_data["IOControlEnabled"].ValueBoolean;
            if (m_io_control_enabled)
            {
                CreateIOPinList();
            }

            return true;
        }

        public virtual bool SetHomeSpeed(int axis_id, mjMotionSpeedParam speed)
        {
            // The range check covers 0 through m_max_axis_num-1. Subclass overrides that call this
            // base method get the same check.
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (speed == null)
            {
                m_last_error = "速度參數錯誤!";
                return false;
            }

            // The reference is stored, not a copy, so later edits to the speed object are seen by
            // this axis slot.
            m_axis_home_speed[axis_id] = speed;

            return true;
        }

        public virtual bool SetMoveSpeed(int axis_id, mjMotionSpeedParam speed)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (speed == null)
            {
                m_last_error = "速度參數錯誤!";
                return false;
            }

            m_axis_move_speed[axis_id] = speed;

            return true;
        }

        /// <summary>
        /// The base versions of the forward and backward moves and of IsCommandDone only check the
        /// axis number and return true. They cause no motion.
        /// </summary>
        public virtual bool T_MoveForward(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            return true;
        }

        public virtual bool T_MoveBackward(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            return true;
        }

        public virtual bool S_MoveForward(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            return true;
        }

        public virtual bool S_MoveBackward(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            return true;
        }

        public virtual bool IsCommandDone(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            return true;
        }

        public void SimulationInputStatus(int pin_id, bool on)
        {
            if (m_online) return;
            // Only the upper bound is checked here. An id at or past Count is ignored, and the
            // whole call is ignored while online.
            if (pin_id >= m_input_pins.Count) return;

            m_input_pins[pin_id].UpdateStatus(on);
        }
    }

    /// <summary>
    /// Ordered, index-based list of devices with no extra behaviour.
    /// </summary>
    public class mjMotionControlDevices : System.Collections.ObjectModel.Collection<mjMotionControlDevice>
    {
        public mjMotionControlDevices()
        {
        }
    }
}
