/*
 * Defines the camera abstraction: event argument classes that carry either a captured frame's id,
 * size, pitch and raw pointer or a text notice, and the abstract mjCamera, whose public properties
 * forward to protected abstract getters and setters implemented by subclasses. Initial reads the
 * name, online flag, id, image type and resolutions from an INI section and creates the log file.
 * Subclasses raise CaptureDone and CaptureNotify through the Send helpers, which catch handler
 * exceptions, dump them and log them. mjCameras is a plain collection of cameras.
 */
using System;

namespace mjAutomationTools
{
    public class mjCaptureDoneEventArgs : EventArgs
    {
        public int ImageID;
        public int ImageWidth;
        public int ImageHeight;
        /// <summary>
        /// In mjMono16KCamera the buffer behind this pointer is released as soon as the CaptureDone
        /// handlers return, so a handler that needs the pixels must copy them.
        /// </summary>
        public IntPtr ImagePtr;
        public int ImagePitch;

        public mjCaptureDoneEventArgs(int image_id, int image_width, int image_height, int image_pitch, IntPtr image_ptr)
        {
            ImageID = image_id;
            ImageWidth = image_width;
            ImageHeight = image_height;
            ImagePitch = image_pitch;
            ImagePtr = image_ptr;
        }
    }

    public class mjCaptureNotifyEventArgs : EventArgs
    {
        public string Message;

        public mjCaptureNotifyEventArgs(string msg)
        {
            Message = msg;
        }
    }

    public abstract class mjCamera
    {
        /// <summary>
        /// Starts as the constructor argument; Initial ANDs it with the config flag, so it can only
        /// be lowered there, never raised.
        /// </summary>
        protected bool m_online;
        protected string m_name;
        protected int m_camera_id;
        protected mjCameraType m_camera_type;
        protected mjImageType m_image_type;
        /// <summary>
        /// Derived from the image type by the ImageType setter, not set on its own.
        /// </summary>
        protected int m_color_depth;
        protected double m_image_resolution_x;
        protected double m_image_resolution_y;
        /// <summary>
        /// Reset to 0 by the constructor, Initial and ResetFrameID; subclasses advance it once per
        /// delivered frame.
        /// </summary>
        protected int m_frame_id;
        /// <summary>
        /// Holds the text of the latest failure; Initial sets it to "N/A" on success.
        /// </summary>
        protected string m_last_error;
        protected mjUtility.LogF.LogFile m_log_file;

        /*---------------------------------------------------------------------*/
        #region Properties
        /*---------------------------------------------------------------------*/
        public bool Online
        {
            get => m_online;
            set => m_online = value;
        }
        public string Name
        {
            get => m_name;
            set => m_name = value;
        }
        public int CameraID { get => m_camera_id; }
        public mjCameraType CameraType { get => m_camera_type; }
        /// <summary>
        /// Setting ImageType also sets ColorDepth: Mono gives 1, Color gives 3 and any other value
        /// gives 0. Assign through this property rather than the field to keep the two in step.
        /// </summary>
        public mjImageType ImageType
        {
            get => m_image_type;
            set
            {
                m_image_type = value;
                if (value == mjImageType.Mono)
                    m_color_depth = 1;
                else if (value == mjImageType.Color)
                    m_color_depth = 3;
                else
                    m_color_depth = 0;
            }
        }
        public int ColorDepth { get => m_color_depth; }
        public double ImageResolutionX { get => m_image_resolution_x; }
        public double ImageResolutionY { get => m_image_resolution_y; }

        public string LastError { get => m_last_error; }

        public int ImageWidth { get => GetImageWidth(); }
        /// <summary>
        /// ImageHeight and ImagePitch are virtual so subclasses may override them, which
        /// mjLineScanCamera does for ImageHeight; ImageWidth is not virtual.
        /// </summary>
        public virtual int ImageHeight { get => GetImageHeight(); }
        public virtual int ImagePitch { get => GetImagePitch(); }

        /// <summary>
        /// Both directions delegate to abstract methods, so the value lives in the subclass or its
        /// device and not in this class.
        /// </summary>
        public int BufferCount { get => GetBufferCount(); set => SetBufferCount(value); }

        public int ExposureTime_us { get => GetExposureTime_us(); set => SetExposureTime_us(value); }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Abstract functions
        /*---------------------------------------------------------------------*/
        protected abstract int GetImageWidth();
        protected abstract int GetImageHeight();
        protected abstract int GetImagePitch();

        protected abstract int GetBufferCount();
        protected abstract void SetBufferCount(int buffer_count);

        protected abstract int GetExposureTime_us();
        protected abstract void SetExposureTime_us(int exp_time_us);

        /// <summary>
        /// In mjMono16KCamera, both Live overloads reset the frame id before starting, and every
        /// control call returns false with LastError set on failure.
        /// </summary>
        public abstract bool Live(int count);
        public abstract bool Live();
        public abstract bool Stop();
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Event declarations
        /*---------------------------------------------------------------------*/
        public event mjCaptureDoneEventHandler CaptureDone;
        public event mjCaptureNotifyEventHandler CaptureNotify;

        /// <summary>
        /// Handler exceptions are caught here, so a failing subscriber does not propagate into the
        /// caller, which in mjMono16KCamera is the driver callback. The error is dumped, stored
        /// with the camera name as a prefix and written to the log.
        /// </summary>
        protected virtual void SendCaptureDoneEvent(object sender, mjCaptureDoneEventArgs e)
        {
            try
            {
                CaptureDone(this, e);
            }
            catch (Exception ex)
            {
                mjUtility.LogF.ExceptionDump.DumpToFile(ex);
                m_last_error = m_name + " - Exception: " + ex.Message;
                m_log_file.WriteLog(m_last_error);
            }
        }

        protected virtual void SendCaptureNotifyEvent(object sender, mjCaptureNotifyEventArgs e)
        {
            try
            {
                CaptureNotify(this, e);
            }
            catch (Exception ex)
            {
                mjUtility.LogF.ExceptionDump.DumpToFile(ex);
                m_last_error = m_name + " - Exception: " + ex.Message;
                m_log_file.WriteLog(m_last_error);
            }
        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Constructor - Destructor
        /*---------------------------------------------------------------------*/
        public mjCamera(bool online, int camera_id)
        {
            m_online = online;
            m_camera_id = camera_id;
            // Assigning through the property rather than the field also sets ColorDepth to 1.
            ImageType = mjImageType.Mono;
            m_frame_id = 0;
            m_log_file = null;
        }

        /// <summary>
        /// The finalizer calls the virtual Close, so an overriding Close also runs during garbage
        /// collection.
        /// </summary>
        ~mjCamera()
        {
            Close();
        }
        /*---------------------------------------------------------------------*/
        #endregion

        /*---------------------------------------------------------------------*/
        #region Functions
        /*---------------------------------------------------------------------*/
        public bool Initial(mjUtility.IniF.IniFile ini_file, string section_name)
        {
            // Looks up the section by name and delegates to the SectionData overload; a null file
            // or a missing section sets an error message and returns false.
            if (ini_file == null)
            {
                m_last_error = "設定檔未指定";
                return false;
            }

            if (!ini_file.IsSectionExists(section_name))
            {
                m_last_error = "設定檔未設定";
                return false;
            }

            return Initial(ini_file[section_name]);
        }

        public virtual bool Initial(mjUtility.IniF.SectionData section_data)
        {
            if (section_data == null)
            {
                m_last_error = "設定檔內容未指定";
                return false;
            }

            m_name = section_data["Name"].ValueString;
            // Online ends up true only if both the constructor argument and the section's Online
            // key are true, so a camera built offline stays offline whatever the file says.
            Online = m_online && section_data["Online"].ValueBoolean;
            // The section's CameraID replaces the value given to the constructor.
            m_camera_id = section_data["CameraID"].ValueInt32;
            string image_type = section_data["ImageType"].ValueString;
            // Any ImageType text other than Mono or Color leaves the current type and color depth
            // unchanged.
            if (image_type == "Mono")
                ImageType = mjImageType.Mono;
            else if (image_type == "Color")
                ImageType = mjImageType.Color;
            m_image_resolution_x = section_data["ImageResolutionX"].ValueDouble;
            m_image_resolution_y = section_data["ImageResolutionY"].ValueDouble;
            m_frame_id = 0;

            m_last_error = "N/A";
            // The log file is built from the same section; m_log_file stays null from construction
            // until this line runs.
            m_log_file = new mjUtility.LogF.LogFile(section_data);
            return true;
        }

        public virtual bool Close() { return true; }

        /// <summary>
        /// mjMono16KCamera calls this at the start of each Live, so CaptureDone ids count from 0 in
        /// every run.
        /// </summary>
        public void ResetFrameID() { m_frame_id = 0; }
        #endregion
    }

    public class mjCameras : System.Collections.ObjectModel.Collection<mjCamera>
    {
        public mjCameras()
        {

        }
    }
}
