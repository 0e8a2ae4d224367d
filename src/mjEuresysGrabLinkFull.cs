/*
 * Drives one MultiCam acquisition channel on a frame grabber for the capture-device base class,
 * turning its calls into named channel parameters read and written through mjMultiCamWrapper.
 * Initial must run first: it stores DeviceID and, when online, opens the driver, creates the
 * channel, binds it to the board and leaves it READY. Every per-channel call then uses the single
 * handle kept in m_channel_instance. Each call checks the channel index, returns early when
 * offline, and on a wrapper failure copies the wrapper's last error into m_last_error and the log.
 * Live and Stop move the channel between ACTIVE and IDLE, and the buffer methods act on surface
 * handles the caller supplies.
 */
using System;
using IniF = mjUtility.IniF;
using Euresys.MultiCam;

namespace mjAutomationTools
{
    /// <summary>
    /// Only one channel slot exists, so 0 is the only channel_id that passes the index checks. Each
    /// public per-channel method checks the index before the online check, so a bad index fails
    /// even when offline.
    /// </summary>
    public class mjEuresysGrabLinkFull : mjCaptureControlDevice
    {
        /// <summary>
        /// Set from the DeviceID key in Initial and used only there, to address the board before
        /// the channel is created.
        /// </summary>
        private int m_device_id;                       //ID of the MultiCam device on your system
        /// <summary>
        /// Channel handles indexed by channel_id. A zero entry means no channel exists, and Close
        /// relies on that to skip deletion.
        /// </summary>
        private uint[] m_channel_instance;


        /// <summary>
        /// The six private setters share one pattern: log the value, write one string parameter to
        /// the channel, and on failure store and log the wrapper error. They do not check
        /// channel_id or m_online, so callers must do both first, as the public SetAcquisitionMode
        /// does.
        /// </summary>
        private bool SetAcquisitionMode(int channel_id, string acquisition_mode)
        {
            m_log_file.WriteLog("SetParam : AcquisitionMode - " + acquisition_mode);
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "AcquisitionMode", acquisition_mode))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }
        private bool SetTriggerMode(int channel_id, string trigger_mode)
        {
            m_log_file.WriteLog("SetParam : TrigMode - " + trigger_mode);
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "TrigMode", trigger_mode))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Set to REPEAT in the two WEB modes and to SAME in Designed mode.
        /// </summary>
        private bool SetNextTriggerMode(int channel_id, string next_trigger_mode)
        {
            m_log_file.WriteLog("SetParam : NextTrigMode - " + next_trigger_mode);
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "NextTrigMode", next_trigger_mode))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Set to PERIOD for FreeRun and to PULSE for Continuous and Designed.
        /// </summary>
        private bool SetLineRateMode(int channel_id, string line_rate_mode)
        {
            m_log_file.WriteLog("SetParam : LineRateMode - " + line_rate_mode);
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "LineRateMode", line_rate_mode))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Receives IIN1 or IIN2 from SetPageTriggerSource.
        /// </summary>
        private bool SetTrigLine(int channel_id, string trig_line)
        {
            m_log_file.WriteLog("SetParam : TrigLine - " + trig_line);
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "TrigLine", trig_line))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Receives DIN1 or DIN2 from SetLineTriggerSource.
        /// </summary>
        private bool SetLineTrigLine(int channel_id, string line_trig_line)
        {
            m_log_file.WriteLog("SetParam : LineTrigLine - " + line_trig_line);
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "LineTrigLine", line_trig_line))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Construction touches no hardware. The single slot starts at zero, so Close treats a new
        /// instance as having no channel.
        /// </summary>
        public mjEuresysGrabLinkFull(bool online) : base(online, 1)
        {
            m_device_type = mjCaptureDeviceType.EuresysGrabLinkFull;

            m_channel_instance = new uint[1];
        }
        /// <summary>
        /// The finalizer deletes the channel through Close, which skips a channel that was never
        /// created or is deleted already.
        /// </summary>
        ~mjEuresysGrabLinkFull()
        {
            Close();
        }

        public override bool Initial(IniF.SectionData section_data)
        { 
            // If base initialisation fails, nothing in this section is read.
            if (!base.Initial(section_data)) return false;

            // DeviceID is stored for offline instances too, before the online check.
            m_device_id = section_data["DeviceID"].ValueInt32;

            // Offline instances stop here with no driver and no channel. Later calls return before
            // they would use the zero handle.
            if (!m_online) return true;



            m_log_file.WriteLog("Initial");
            // The driver has to be open before any of the parameter calls below.
            if (!mjMultiCamWrapper.Initial())
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            m_log_file.WriteLog("GetParam : DriverIndex");
            int driver_index;
            // The board is addressed by adding DeviceID to a fixed base, so DeviceID 2 gives
            // handle 0xE0000002. Its DriverIndex is read here and copied onto the new channel
            // below.
            if (!mjMultiCamWrapper.GetParam((uint)(0xE0000000L + m_device_id), "DriverIndex", out driver_index))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            m_log_file.WriteLog("Create : CHANNEL");
            // The handle goes straight into slot 0. If a later step fails, the handle stays set
            // and Close still deletes the channel.
            if (!mjMultiCamWrapper.Create("CHANNEL", out m_channel_instance[0]))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            m_log_file.WriteLog("SetParam : DriverIndex");
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[0], "DriverIndex", driver_index))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            m_log_file.WriteLog("SetParam : Connector");
            // The connector is fixed to M and has no configuration key.
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[0], "Connector", "M"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            m_log_file.WriteLog("SetParam : ChannelState - READY");
            // READY is one of the two states Live accepts, so after Initial a channel can be
            // started without calling Stop first.
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[0], "ChannelState", "READY"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Offline instances never create a channel, so there is nothing to delete; a deleted
        /// channel's handle is cleared.
        /// </summary>
        public override bool Close()
        {
            // A zero handle also covers an online instance whose Initial failed before Create. A
            // second Close, or the finalizer after an explicit Close, returns true without calling
            // the wrapper.
            if (!m_online || m_channel_instance[0] == 0) return true;

            m_log_file.WriteLog("Delete : Channel");
            if (!mjMultiCamWrapper.Delete(m_channel_instance[0]))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            // The handle is cleared only after a successful Delete. A failed delete leaves it set,
            // so a later Close tries again.
            m_channel_instance[0] = 0;
            return true;
        }

        public override bool LoadFromCameraFile(int channel_id, string camera_file)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (!m_online) return true;

            m_log_file.WriteLog("SetParam : CamFile");
            // The camera file name goes to CamFile as given. Initial has already made the channel
            // READY before this is called.
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "CamFile", camera_file))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Declared virtual rather than override. It registers the callback with the channel handle
        /// itself as the context value, then switches on four parameters given by numeric ID, each
        /// named in the log line before it. The first failure stops the sequence, leaving the
        /// earlier steps in effect.
        /// </summary>
        public virtual bool RegisterCallback(int channel_id, MC.CALLBACK callback_function)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (!m_online) return true;

            m_log_file.WriteLog("RegisterCallback");
            // The channel handle is passed both as the target and as the context, so the callback
            // can tell which channel raised it.
            if (!mjMultiCamWrapper.RegisterCallback(m_channel_instance[channel_id], callback_function, m_channel_instance[channel_id]))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            m_log_file.WriteLog("SetParam : SURFACE_PROCESSING");
            // These numeric IDs are written directly with the value ON. The log text is the only
            // name given for each.
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], 393217u, "ON"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            m_log_file.WriteLog("SetParam : ACQUISITION_FAILURE");
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], 393223u, "ON"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            m_log_file.WriteLog("SetParam : FRAMETRIGGER_VIOLATION");
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], 393220u, "ON"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            m_log_file.WriteLog("SetParam : CLUSTER_UNAVAILABLE");
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], 393224u, "ON"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns 0 for a bad index, for an offline instance and for a failed read, so a caller
        /// cannot tell these apart from a real width of 0.
        /// </summary>
        public override int GetImageWidth(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return 0;
            }

            if (!m_online) return 0;

            m_log_file.WriteLog("GetParam : Hactive_Px");
            int value;
            if (!mjMultiCamWrapper.GetParam(m_channel_instance[channel_id], "Hactive_Px", out value))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return 0;
            }
            return value;
        }
        /// <summary>
        /// Height is the page length in lines. Live multiplies it by the frame count when the
        /// channel is in WEB mode.
        /// </summary>
        public override int GetImageHeight(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return 0;
            }

            if (!m_online) return 0;

            m_log_file.WriteLog("GetParam : PageLength_Ln");
            int value;
            if (!mjMultiCamWrapper.GetParam(m_channel_instance[channel_id], "PageLength_Ln", out value))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return 0;
            }
            return value;
        }
        /// <summary>
        /// The wrapper's result is not checked here, so a rejected value leaves m_last_error
        /// unchanged. GetImageHeight reads back the value the channel actually holds.
        /// </summary>
        public override void SetImageHeight(int channel_id, int img_h)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return;
            }

            if (!m_online) return;

            m_log_file.WriteLog("SetParam : PageLength_Ln");
            mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "PageLength_Ln", img_h);
        }
        /// <summary>
        /// Pitch is read from BufferPitch. Like the other integer getters, it returns 0 on any
        /// failure.
        /// </summary>
        public override int GetImagePitch(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return 0;
            }

            if (!m_online) return 0;

            m_log_file.WriteLog("GetParam : BufferPitch");
            int value;
            if (!mjMultiCamWrapper.GetParam(m_channel_instance[channel_id], "BufferPitch", out value))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return 0;
            }
            return value;
        }
        /// <summary>
        /// The buffer count is the channel's SurfaceCount. It returns 0 on any failure.
        /// </summary>
        public override int GetBufferCount(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return 0;
            }

            if (!m_online) return 0;

            m_log_file.WriteLog("GetParam : SurfaceCount");
            int value;
            if (!mjMultiCamWrapper.GetParam(m_channel_instance[channel_id], "SurfaceCount", out value))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return 0;
            }
            return value;
        }
        /// <summary>
        /// As with SetImageHeight, the result of SetParam is not checked or logged. Read back with
        /// GetBufferCount.
        /// </summary>
        public override void SetBufferCount(int channel_id, int buffer_count)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return;
            }

            if (!m_online) return;

            m_log_file.WriteLog("SetParam : SurfaceCount");
            mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "SurfaceCount", buffer_count);
        }

        /// <summary>
        /// Returns -1 for a bad index or an offline instance, but 0 when the read itself fails.
        /// Callers have to treat both values as "no reading".
        /// </summary>
        public override int GetExposureTime_us(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return -1;
            }

            if (!m_online) return -1;

            m_log_file.WriteLog("GetParam : Expose_us");
            int value;
            if (!mjMultiCamWrapper.GetParam(m_channel_instance[channel_id], "Expose_us", out value))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return 0;
            }

            return value;
        }

        /// <summary>
        /// The wrapper's result is not checked, so a rejected exposure leaves m_last_error
        /// unchanged. GetExposureTime_us reads it back.
        /// </summary>
        public override void SetExposureTime_us(int channel_id, int exp_time_us)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return;
            }

            if (!m_online) return;

            m_log_file.WriteLog("SetParam : Expose_us");
            mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "Expose_us", exp_time_us);
        }

        /// <summary>
        /// Starts acquisition only from IDLE or READY. It first writes a sequence length derived
        /// from count, chosen by the channel's current AcquisitionMode, then sets ACTIVE. Any other
        /// state, such as a channel that is already ACTIVE, fails the call.
        /// </summary>
        public override bool Live(int channel_id, int count)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (!m_online) return true;

            m_log_file.WriteLog("GetParam : ChannelState");
            string channel_state;
            if (!mjMultiCamWrapper.GetParam(m_channel_instance[channel_id], "ChannelState", out channel_state))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (channel_state == "IDLE" || channel_state == "READY")
            {
                m_log_file.WriteLog("GetParam : AcquisitionMode");
                string acquisition_mode;
                if (!mjMultiCamWrapper.GetParam(m_channel_instance[channel_id], "AcquisitionMode", out acquisition_mode))
                {
                    m_last_error = mjMultiCamWrapper.LastError;
                    m_log_file.WriteLog(m_last_error);
                    return false;
                }
                if (acquisition_mode == "PAGE")
                {
                    int value;
                    // In PAGE mode, count is the number of pages. Any negative count is written as
                    // -1, and 0 is passed through as 0.
                    if (count < 0) value = -1;
                    else value = count;
                    m_log_file.WriteLog("SetParam : SeqLength_Pg");
                    if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "SeqLength_Pg", value))
                    {
                        m_last_error = mjMultiCamWrapper.LastError;
                        m_log_file.WriteLog(m_last_error);
                        return false;
                    }
                }
                else if (acquisition_mode == "WEB")
                {
                    int value;
                    // In WEB mode, the length is in lines. For example, count 3 with a page length
                    // of 1000 gives 3000. A negative count is written as -1. If the height read
                    // fails it returns 0, which makes the length 0.
                    if (count < 0) value = -1;
                    else value = count * GetImageHeight(channel_id);
                    m_log_file.WriteLog("SetParam : SeqLength_Ln");
                    if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "SeqLength_Ln", value))
                    {
                        m_last_error = mjMultiCamWrapper.LastError;
                        m_log_file.WriteLog(m_last_error);
                        return false;
                    }
                }

                // For any mode other than PAGE or WEB, no sequence length is written, and the
                // channel starts with whatever length it already held.
                m_log_file.WriteLog("SetParam : ChannelState - ACTIVE");
                if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "ChannelState", "ACTIVE"))
                {
                    m_last_error = mjMultiCamWrapper.LastError;
                    m_log_file.WriteLog(m_last_error);
                    return false;
                }

                m_log_file.WriteLog("SetParam : ChannelState - ACTIVE success");
            }
            else
            {
                // The state string itself becomes the error message.
                m_last_error = channel_state.ToString();
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            
            return true;
        }

        public override bool Live(int channel_id)
        {
            // Passes -1, which both mode branches write as -1 instead of a computed length.
            return Live(channel_id, -1);
        }

        public override bool Stop(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (!m_online) return true;

            // Setting IDLE returns the channel to a state that Live accepts, so Live can be called
            // again afterwards.
            m_log_file.WriteLog("SetParam : ChannelState - IDLE");
            if (!mjMultiCamWrapper.SetParam(m_channel_instance[channel_id], "ChannelState", "IDLE"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Writes AcquisitionMode, TrigMode, NextTrigMode and LineRateMode in that order and stops
        /// at the first failure, leaving the earlier parameters applied. A mode outside the three
        /// branches writes nothing and returns true.
        /// </summary>
        public override bool SetAcquisitionMode(int channel_id, mjAcquisitionMode acquisition_mode, mjAcquisitionTriggerMode acquisition_trigger_mode)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (!m_online) return true;

            // FreeRun and Continuous both use WEB acquisition and differ only in LineRateMode:
            // PERIOD for FreeRun, PULSE for Continuous. Both repeat the trigger after each
            // sequence.
            if (acquisition_mode == mjAcquisitionMode.FreeRun)
            {
                if (!SetAcquisitionMode(channel_id, "WEB")) return false;

                // A trigger value other than the four listed leaves TrigMode unchanged.
                // NextTrigMode and LineRateMode are still written.
                if (acquisition_trigger_mode == mjAcquisitionTriggerMode.Immediate)
                {
                    if (!SetTriggerMode(channel_id, "IMMEDIATE")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.HardTrigger)
                {
                    if (!SetTriggerMode(channel_id, "HARD")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.SoftTrigger)
                {
                    if (!SetTriggerMode(channel_id, "SOFT")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.Combined)
                {
                    if (!SetTriggerMode(channel_id, "COMBINED")) return false;
                }
                if (!SetNextTriggerMode(channel_id, "REPEAT")) return false;
                if (!SetLineRateMode(channel_id, "PERIOD")) return false;
            }
            else if (acquisition_mode == mjAcquisitionMode.Continuous)
            { 
                if (!SetAcquisitionMode(channel_id, "WEB")) return false;

                if (acquisition_trigger_mode == mjAcquisitionTriggerMode.Immediate)
                {
                    if (!SetTriggerMode(channel_id, "IMMEDIATE")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.HardTrigger)
                {
                    if (!SetTriggerMode(channel_id, "HARD")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.SoftTrigger)
                {
                    if (!SetTriggerMode(channel_id, "SOFT")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.Combined)
                {
                    if (!SetTriggerMode(channel_id, "COMBINED")) return false;
                }
                if (!SetNextTriggerMode(channel_id, "REPEAT")) return false;
                if (!SetLineRateMode(channel_id, "PULSE")) return false;
            }
            else if (acquisition_mode == mjAcquisitionMode.Designed)
            {
                // Designed mode uses PAGE acquisition with NextTrigMode SAME. It has no branch for
                // Immediate, so in that case TrigMode keeps its previous value.
                if (!SetAcquisitionMode(channel_id, "PAGE")) return false;

                if (acquisition_trigger_mode == mjAcquisitionTriggerMode.HardTrigger)
                {
                    if (!SetTriggerMode(channel_id, "HARD")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.SoftTrigger)
                {
                    if (!SetTriggerMode(channel_id, "SOFT")) return false;
                }
                else if (acquisition_trigger_mode == mjAcquisitionTriggerMode.Combined)
                {
                    if (!SetTriggerMode(channel_id, "COMBINED")) return false;
                }
                if (!SetNextTriggerMode(channel_id, "SAME")) return false;
                if (!SetLineRateMode(channel_id, "PULSE")) return false;
            }
            return true;
        }
        /// <summary>
        /// Sources other than A and B change nothing and return true.
        /// </summary>
        public override bool SetPageTriggerSource(int channel_id, mjPageTriggerSource page_trigger_source)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (!m_online) return true;

            // Page triggers use the IIN inputs: A selects input 1 and B selects input 2.
            if (page_trigger_source == mjPageTriggerSource.A)
            {
                if (!SetTrigLine(channel_id, "IIN1")) return false;
            }
            else if (page_trigger_source == mjPageTriggerSource.B)
            {
                if (!SetTrigLine(channel_id, "IIN2")) return false;
            }

            return true;
        }

        /// <summary>
        /// Sources other than A and B change nothing and return true.
        /// </summary>
        public override bool SetLineTriggerSource(int channel_id, mjLineTriggerSource line_trigger_source)
        {
            if (channel_id < 0 || channel_id >= m_channel_instance.Length)
            {
                m_last_error = "Board ID 錯誤!";
                m_log_file.WriteLog(m_last_error);
                return false;
            }

            if (!m_online) return true;

            // Line triggers use the DIN inputs: A selects input 1 and B selects input 2.
            if (line_trigger_source == mjLineTriggerSource.A)
            {
                if (!SetLineTrigLine(channel_id, "DIN1")) return false;
            }
            else if (line_trigger_source == mjLineTriggerSource.B)
            {
                if (!SetLineTrigLine(channel_id, "DIN2")) return false;
            }

            return true;
        }


        /// <summary>
        /// The buffer methods take a surface handle rather than a channel_id. They skip both the
        /// index check and the online check, so they call the wrapper even when offline. Locking
        /// sets the surface to RESERVED, and ReleaseBuffer sets it back to FREE.
        /// </summary>
        public override bool LockBuffer(uint buffer_id)
        {
            m_log_file.WriteLog("SetParam : SurfaceState - RESERVED");
            if (!mjMultiCamWrapper.SetParam(buffer_id, "SurfaceState", "RESERVED"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }

        public override bool ReleaseBuffer(uint buffer_id)
        {
            m_log_file.WriteLog("SetParam : SurfaceState - FREE");
            if (!mjMultiCamWrapper.SetParam(buffer_id, "SurfaceState", "FREE"))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return false;
            }
            return true;
        }

        public override IntPtr GetBufferPtr(uint buffer_id)
        {
            IntPtr value;

            // Unlike the other methods, this one writes no log line before the call and logs only
            // on failure. It returns IntPtr.Zero in that case, so callers must check for zero
            // before using the pointer.
            if (!mjMultiCamWrapper.GetParam(buffer_id, "SurfaceAddr", out value))
            {
                m_last_error = mjMultiCamWrapper.LastError;
                m_log_file.WriteLog(m_last_error);
                return IntPtr.Zero;
            }
            
            return value;
        }
    }
}
