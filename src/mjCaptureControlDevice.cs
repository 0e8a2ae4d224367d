/*
 * Defines the frame-grabber board abstraction. mjCaptureControlDevice extends mjControlDevice with
 * a channel count and a board type, and declares per-channel abstract operations for geometry,
 * buffers, exposure, acquisition and triggers, which cameras call with their own channel id.
 * Buffer locking and pointer lookup are virtual with inert defaults: Lock and Release succeed
 * without doing anything and GetBufferPtr returns IntPtr.Zero, so a board must override them to
 * hand out real frame memory. mjCaptureControlDevices is a plain collection of boards.
 */
using System;

namespace mjAutomationTools
{
    public enum mjCaptureDeviceType
    {
        /// <summary>
        /// mjMono16KCamera tests for EuresysGrabLinkFull to decide whether to register a MultiCam
        /// callback.
        /// </summary>
        EuresysGrabLinkFull = 0,
        Reserved,
    }

    public abstract class mjCaptureControlDevice : mjControlDevice
    {
        /// <summary>
        /// Channel ids valid for this board are 0 through m_max_channel_num - 1; mjLineScanCamera
        /// drops its board link for ids outside that range.
        /// </summary>
        protected int m_max_channel_num;
        protected mjCaptureDeviceType m_device_type;

        public virtual int MaxChannelNum { get { return m_max_channel_num; } }
        public virtual mjCaptureDeviceType DeviceType { get { return m_device_type; } }

        /*---------------------------------------------------------------------*/
        #region Constructor - Destructor
        /*---------------------------------------------------------------------*/
        public mjCaptureControlDevice(bool online, int max_channel_num) :
            base(online)
        {
            // Example: max_channel_num 2 accepts channels 0 and 1.
            m_max_channel_num = max_channel_num;
        }

        ~mjCaptureControlDevice()
        {

        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Abstract Functions
        /*---------------------------------------------------------------------*/
        public abstract bool LoadFromCameraFile(int channel_id, string camera_file);

        public abstract int GetImageWidth(int channel_id);
        public abstract int GetImageHeight(int channel_id);
        public abstract void SetImageHeight(int channel_id, int img_h);
        public abstract int GetImagePitch(int channel_id);

        public abstract int GetBufferCount(int channel_id);
        public abstract void SetBufferCount(int channel_id, int buffer_count);

        public abstract int GetExposureTime_us(int channel_id);
        public abstract void SetExposureTime_us(int channel_id, int exp_time_us);

        public abstract bool Live(int channel_id, int count);
        public abstract bool Live(int channel_id);
        public abstract bool Stop(int channel_id);

        public abstract bool SetAcquisitionMode(
            int channel_id, mjAcquisitionMode acquisition_mode, mjAcquisitionTriggerMode acquisition_trigger_mode);
        public abstract bool SetPageTriggerSource(int channel_id, mjPageTriggerSource page_trigger_source);
        public abstract bool SetLineTriggerSource(int channel_id, mjLineTriggerSource line_trigger_source);
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Implements IODeviceBase Functions
        /*---------------------------------------------------------------------*/
        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            // Adds no setup of its own; the base result alone decides success.
            if (!base.Initial(section_data))
                return false;
            return true;
        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Virtual Functions
        /*---------------------------------------------------------------------*/
        public virtual bool LockBuffer(UInt32 buffer_id)
        {
            return true;
        }
        public virtual bool ReleaseBuffer(UInt32 buffer_id)
        {
            return true;
        }
        public virtual IntPtr GetBufferPtr(UInt32 buffer_id)
        {
            return IntPtr.Zero;
        }
        /*---------------------------------------------------------------------*/
        #endregion
    }

    public class mjCaptureControlDevices : System.Collections.ObjectModel.Collection<mjCaptureControlDevice>
    {
        public mjCaptureControlDevices()
        {

        }
    }
}
