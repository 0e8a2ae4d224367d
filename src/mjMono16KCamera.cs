/*
 * Drives a monochrome line-scan camera through one capture-board channel. The getters, setters and
 * control methods follow one pattern: offline they return fixed values or true without touching
 * hardware, with no usable board they return 0 or false, and otherwise they forward to the board
 * with m_device_channel_id and copy its LastError on failure. Initial loads the camera file,
 * registers MultiCamCallback when the board is a Grablink Full, then applies height, buffer count
 * and exposure from the config. Each frame then arrives through MultiCamCallback, which locks the
 * signalled buffer, raises CaptureDone with its pointer, releases the buffer and advances the
 * frame id.
 */
using System;

namespace mjAutomationTools
{
    public class mjMono16KCamera : mjLineScanCamera
    {
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays referenced as long as the
        /// camera lives; a delegate held only by the driver can be garbage collected while
        /// callbacks still arrive.
        /// </summary>
        Euresys.MultiCam.MC.CALLBACK m_callback_function;

        private void MultiCamCallback(ref Euresys.MultiCam.MC.SIGNALINFO signal_info)
        {
            // A surface-processing signal is a finished frame; any other signal is logged and
            // reported through CaptureNotify.
            if (signal_info.Signal == Euresys.MultiCam.MC.SIG_SURFACE_PROCESSING)
            {
                ProcessingCallback(signal_info);
                // The id advances after the event, so after ResetFrameID the first frame of a run
                // is reported with id 0.
                m_frame_id++;
            }
            else
            {
                m_last_error = String.Format("Signal : {0}, SignalInfo : {1}",
                    signal_info.Signal, signal_info.SignalInfo);
                m_log_file.WriteLog(m_last_error);
                SendCaptureNotifyEvent(this, new mjCaptureNotifyEventArgs(m_last_error));
            }
        }

        private void ProcessingCallback(Euresys.MultiCam.MC.SIGNALINFO signalInfo)
        {
            // The signal's SignalInfo value serves as the buffer id for the lock, the pointer
            // lookup and the release.
            uint image_id = signalInfo.SignalInfo;
            // The lock is taken before the try so that the finally releases it on every path,
            // including when a handler throws.
            m_control_device.LockBuffer(image_id);
            try
            {
                IntPtr image_ptr = m_control_device.GetBufferPtr(image_id);
                // Width, height and pitch are read through the properties, so they come from the
                // board again for each frame.
                SendCaptureDoneEvent(this,
                    new mjCaptureDoneEventArgs(m_frame_id, ImageWidth, ImageHeight, ImagePitch, image_ptr));
            }
            catch (System.Exception e)
            {
                mjUtility.LogF.ExceptionDump.DumpToFile(e);
                m_last_error = e.Message;
                m_log_file.WriteLog(m_last_error);
            }
            finally
            {
                // Because the buffer is released right after the event, the pointer in the event
                // args is not to be used once the handlers return.
                m_control_device.ReleaseBuffer(image_id);
            }
        }

        /*---------------------------------------------------------------------*/
        #region Camera Functions
        /*---------------------------------------------------------------------*/
        protected override int GetImageWidth()
        {
            // Offline, the camera reports width and pitch of 16384 and height 1000, while buffer
            // count and exposure read as 0.
            if (!m_online)
                return 16384;
            if (m_control_device == null)
                return 0;
            return m_control_device.GetImageWidth(m_device_channel_id);
        }

        protected override int GetImageHeight()
        {
            if (!m_online)
                return 1000;
            if (m_control_device == null)
                return 0;
            return m_control_device.GetImageHeight(m_device_channel_id);
        }

        public override void SetImageHeight(int img_h)
        {
            // Offline or without a board, the requested height is silently not applied.
            if (!m_online)
                return;
            if (m_control_device == null)
                return;
            m_control_device.SetImageHeight(m_device_channel_id, img_h);
        }

        protected override int GetImagePitch()
        {
            if (!m_online)
                return 16384;
            if (m_control_device == null)
                return 0;
            return m_control_device.GetImagePitch(m_device_channel_id);
        }

        protected override int GetBufferCount()
        {
            if (!m_online)
                return 0;
            if (m_control_device == null)
                return 0;
            return m_control_device.GetBufferCount(m_device_channel_id);
        }

        protected override void SetBufferCount(int buffer_count)
        {
            if (!m_online)
                return;
            if (m_control_device == null)
                return;
            m_control_device.SetBufferCount(m_device_channel_id, buffer_count);
        }

        protected override int GetExposureTime_us()
        {
            if (!m_online)
                return 0;
            if (m_control_device == null)
                return 0;
            return m_control_device.GetExposureTime_us(m_device_channel_id);
        }

        protected override void SetExposureTime_us(int exp_time_us)
        {
            if (!m_online)
                return;
            if (m_control_device == null)
                return;
            m_control_device.SetExposureTime_us(m_device_channel_id, exp_time_us);
        }

        public mjMono16KCamera(bool online, int camera_id, mjCaptureControlDevice control_device, int device_channel_id) :
            base(online, camera_id, control_device, device_channel_id)
        {
        }

        ~mjMono16KCamera()
        {

        }
        /*---------------------------------------------------------------------*/
        #endregion


        /*---------------------------------------------------------------------*/
        #region Implement LineScanCamera Functions
        /*---------------------------------------------------------------------*/
        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            // The base Initial must succeed first, because it settles m_online from the config and
            // creates the log file that the callback writes to.
            if (!base.Initial(section_data))
                return false;
            // Offline the camera file, callback and values stay off the hardware.
            if (!m_online)
                return true;
            // A channel id rejected by the constructor makes online initialization fail here.
            if (m_control_device == null)
                return false;
            string cam_file_path = section_data["CamFilePathName"].ValueString;
            if (!m_control_device.LoadFromCameraFile(m_device_channel_id, cam_file_path))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            // Other board types get no callback, so this class raises no CaptureDone for them; the
            // DeviceType check guards the cast to mjEuresysGrabLinkFull.
            if (m_control_device.DeviceType == mjCaptureDeviceType.EuresysGrabLinkFull)
            {
                m_callback_function = new Euresys.MultiCam.MC.CALLBACK(MultiCamCallback);
                (m_control_device as mjEuresysGrabLinkFull).RegisterCallback(m_device_channel_id, m_callback_function);
            }
            // Height, buffer count and exposure are applied after the camera file loads so they
            // override its values.
            SetImageHeight(section_data["ImageHeight"].ValueInt32);
            // These go through the property setters, which call SetBufferCount and
            // SetExposureTime_us and so reach the board on the same channel.
            BufferCount = section_data["BufferCount"].ValueInt32;
            ExposureTime_us = section_data["ExposureTime"].ValueInt32;

            return true;
        }

        public override bool Close()
        {
            return true;
        }

        public override bool Live(int count)
        {
            if (!m_online)
                return true;
            if (m_control_device == null)
                return false;
            // The frame id restarts at 0 before acquisition starts, so the first CaptureDone of
            // the run reports 0.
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
            if (!m_online)
                return true;
            if (m_control_device == null)
                return false;
            ResetFrameID();
            if (!m_control_device.Live(m_device_channel_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool Stop()
        {
            if (!m_online)
                return true;
            if (m_control_device == null)
                return false;
            // Stop leaves the frame id as it is; the next Live resets it.
            if (!m_control_device.Stop(m_device_channel_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool SetAcquisitionMode(mjAcquisitionMode acquisition_mode, mjAcquisitionTriggerMode acquisition_trigger_mode)
        {
            if (!m_online)
                return true;
            if (m_control_device == null)
                return false;
            // The mode and both trigger setters pass their values through unchanged; offline they
            // report success without applying anything.
            if (!m_control_device.SetAcquisitionMode(m_device_channel_id, acquisition_mode, acquisition_trigger_mode))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool SetPageTriggerSource(mjPageTriggerSource page_trigger_source)
        {
            if (!m_online)
                return true;
            if (m_control_device == null)
                return false;
            if (!m_control_device.SetPageTriggerSource(m_device_channel_id, page_trigger_source))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }

        public override bool SetLineTriggerSource(mjLineTriggerSource line_trigger_source)
        {
            if (!m_online)
                return true;
            if (m_control_device == null)
                return false;
            if (!m_control_device.SetLineTriggerSource(m_device_channel_id, line_trigger_source))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            return true;
        }
        /*---------------------------------------------------------------------*/
        #endregion
    }
}
