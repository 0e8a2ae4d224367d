/*
 * Drives one channel of a shared capture control device as a line-scan camera, passing every call
 * through with its channel id. Initial loads a camera file, applies height, buffer count and
 * exposure from the settings section, and registers MultiCamCallback only for a Grablink Full
 * device. Each surface-processing signal then locks its buffer, raises a capture-done event with
 * the frame id, image geometry and buffer pointer, and releases the buffer. Any other signal
 * becomes a notify event. Offline, every call succeeds without touching hardware and the getters
 * return fixed defaults.
 */
using Euresys.MultiCam;
using IniF = mjUtility.IniF;
using LogF = mjUtility.LogF;
using System;

namespace mjAutomationTools
{
    public class mjColor4KCamera: mjLineScanCamera
    {
        // MultiCamCallback
        private MC.CALLBACK m_callback_function;

        /// <summary>
        /// Receives every MultiCam signal for this channel. Only surface-processing signals carry
        /// an image; any other signal is stored as the last error, logged and raised as a notify
        /// event, and the frame id is not advanced.
        /// </summary>
        private void MultiCamCallback(ref MC.SIGNALINFO signal_info)
        {
            if (signal_info.Signal != MC.SIG_SURFACE_PROCESSING)
            {
                m_last_error = string.Format("Signal : {0}, SignalInfo : {1}", signal_info.Signal, signal_info.SignalInfo);
                m_log_file.WriteLog(m_last_error);
                // give error message
                SendCaptureNotifyEvent(this, new mjCaptureNotifyEventArgs(m_last_error));
                return;
            }
            ProcessingCallback(signal_info);
            // The increment follows the event, so the capture-done event carries the id before
            // this frame is counted; Live resets the count.
            m_frame_id++;
        }

        /// <summary>
        /// SignalInfo holds the index of the filled buffer.
        /// </summary>
        private void ProcessingCallback(MC.SIGNALINFO signalInfo)
        {
            UInt32 buffer_index = signalInfo.SignalInfo;
            // The buffer is locked around the capture-done event and released in finally, so it is
            // freed even when GetBufferPtr or a subscriber throws; such exceptions are dumped and
            // logged, not passed back into the device callback.
            m_control_device.LockBuffer(buffer_index);
            try
            {
                IntPtr buffer_ptr = m_control_device.GetBufferPtr(buffer_index);
                // Event Handler
                SendCaptureDoneEvent(this, new mjCaptureDoneEventArgs(m_frame_id, ImageWidth, ImageHeight, ImagePitch, buffer_ptr));
            }
            catch (Exception ex)
            {
                // log
                LogF.ExceptionDump.DumpToFile(ex);
                // get error msg
                m_last_error = ex.Message;
                m_log_file.WriteLog(m_last_error);
            }
            finally
            {
                m_control_device.ReleaseBuffer(buffer_index);
            }
        }

        /// <summary>
        /// Offline, fixed geometry is reported: 4096 wide by 1000 high with a pitch of 4096 * 3 =
        /// 12288, and buffer count and exposure read 0. Online with no device, each getter returns
        /// 0.
        /// </summary>
        protected override int GetImageWidth() => m_online ? (m_control_device == null ? 0 : m_control_device.GetImageWidth(m_device_channel_id)) : 4096;

        protected override int GetImageHeight() => m_online ? (m_control_device == null ? 0 : m_control_device.GetImageHeight(m_device_channel_id)) : 1000;

        /// <summary>
        /// Setters do nothing when offline or when there is no device, and report nothing back.
        /// </summary>
        public override void SetImageHeight(int img_h) { if (m_online && m_control_device != null) m_control_device.SetImageHeight(m_device_channel_id, img_h); }

        protected override int GetImagePitch() => m_online ? (m_control_device == null ? 0 : m_control_device.GetImagePitch(m_device_channel_id)) : 4096 * 3;

        protected override int GetBufferCount() => m_online ? (m_control_device == null ? 0 : m_control_device.GetBufferCount(m_device_channel_id)) : 0;

        protected override void SetBufferCount(int buffer_count) { if (m_online && m_control_device != null) m_control_device.SetBufferCount(m_device_channel_id, buffer_count); }

        protected override int GetExposureTime_us() => m_online ? (m_control_device == null ? 0 : m_control_device.GetExposureTime_us(m_device_channel_id)) : 0;

        protected override void SetExposureTime_us(int exp_time_us) { if (m_online && m_control_device != null) m_control_device.SetExposureTime_us(m_device_channel_id, exp_time_us); }

        // constructor
        public mjColor4KCamera(bool online, int camera_id, mjCaptureControlDevice control_device, int device_channel_id) : base(online, camera_id, control_device, device_channel_id)
        {
        }
        // destructor
        ~mjColor4KCamera()
        {
        }

        /// <summary>
        /// Base settings must load first; a false from the base stops here.
        /// </summary>
        public override bool Initial(IniF.SectionData section_data)
        {
            if (!base.Initial(section_data))
            {
                return false;
            }
            // Offline the camera file, callback and values stay off the hardware.
            if (!m_online) return true;
            // With no device the call fails without setting m_last_error.
            if (m_control_device == null) return false;

            // set camera file
            string cam_file_pathname = section_data["CamFilePathName"].ValueString;
            // The camera file is loaded before ImageHeight, BufferCount and ExposureTime from the
            // section are applied; a failed load copies the device's error and returns false.
            if (!m_control_device.LoadFromCameraFile(m_device_channel_id, cam_file_pathname))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            // initial values
            SetImageHeight(section_data["ImageHeight"].ValueInt32);
            BufferCount = section_data["BufferCount"].ValueInt32;
            ExposureTime_us = section_data["ExposureTime"].ValueInt32;

            // Only a Grablink Full device gets the callback, so other device types raise no
            // capture events from this class.
            if (m_control_device.DeviceType == mjCaptureDeviceType.EuresysGrabLinkFull)
            {
                m_callback_function = MultiCamCallback;
                (m_control_device as mjEuresysGrabLinkFull).RegisterCallback(m_device_channel_id, m_callback_function);
            }

            return true;
        }

        public override bool Close()
        {
            return true;
        }

        /// <summary>
        /// Like the other control methods below, offline returns true, a missing device returns
        /// false without an error message, and a device failure copies its LastError.
        /// </summary>
        public override bool Live(int count)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;
            // Resetting before acquisition starts makes the ids in capture-done events count
            // afresh for each run.
            ResetFrameID();
            if (!m_control_device.Live(m_device_channel_id, count))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool Live()
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;
            ResetFrameID();
            if (!m_control_device.Live(m_device_channel_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stop leaves the frame id as it is; only the next Live resets it.
        /// </summary>
        public override bool Stop()
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;
            if (!m_control_device.Stop(m_device_channel_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool SetAcquisitionMode(mjAcquisitionMode acquisition_mode, mjAcquisitionTriggerMode acquisition_trigger_mode)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;
            if (!m_control_device.SetAcquisitionMode(m_device_channel_id, acquisition_mode, acquisition_trigger_mode))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool SetPageTriggerSource(mjPageTriggerSource page_trigger_source)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;
            if (!m_control_device.SetPageTriggerSource(m_device_channel_id, page_trigger_source))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool SetLineTriggerSource(mjLineTriggerSource line_trigger_source)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;
            if (!m_control_device.SetLineTriggerSource(m_device_channel_id, line_trigger_source))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }
    }
}
