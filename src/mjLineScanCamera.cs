/*
 * Links a line-scan camera to one channel of a capture board and declares abstract setters for
 * image height, acquisition mode and trigger sources. The constructor stores the channel id but
 * keeps the board only when the id lies within the board's MaxChannelNum; otherwise it leaves
 * m_control_device null. The getters, setters and control methods of mjMono16KCamera check for
 * that null before calling the board.
 */
using System;

namespace mjAutomationTools
{
    public abstract class mjLineScanCamera : mjCamera
    {
        /*---------------------------------------------------------------------*/
        #region Properties
        /*---------------------------------------------------------------------*/
        public override int ImageHeight { get => GetImageHeight(); }

        protected mjCaptureControlDevice m_control_device;
        protected Int32 m_device_channel_id;
        public Int32 DeviceChannelID { get => m_device_channel_id; }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Abstract Functions
        /*---------------------------------------------------------------------*/
        public abstract void SetImageHeight(int img_h);
        public abstract bool SetAcquisitionMode(mjAcquisitionMode acquisition_mode,
            mjAcquisitionTriggerMode acquisition_trigger_mode);
        public abstract bool SetPageTriggerSource(mjPageTriggerSource page_trigger_source);
        public abstract bool SetLineTriggerSource(mjLineTriggerSource line_trigger_source);
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Constructor - Destructor
        /*---------------------------------------------------------------------*/
        public mjLineScanCamera(bool online, int camera_id, mjCaptureControlDevice control_device, int device_channel_id) :
            base(online, camera_id)
        {
            // The id is stored even when it is out of range, so DeviceChannelID reports what was
            // requested.
            m_device_channel_id = device_channel_id;
            // Example: with MaxChannelNum 2, ids 0 and 1 keep the board, while 2 or -1 leave it
            // null, which makes online getters return 0 and control calls return false.
            if (device_channel_id < 0 || device_channel_id >= control_device.MaxChannelNum)
            {
                m_control_device = null;
            }
            else
            {
                m_control_device = control_device;
            }
            // Set after the range check, so every instance reports LineScanCamera whatever
            // happened to the board link.
            m_camera_type = mjCameraType.LineScanCamera;
        }

        ~mjLineScanCamera()
        {

        }
        /*---------------------------------------------------------------------*/
        #endregion
    }
}
