/*
 * Represents one motion axis in millimetres on top of an mjMotionControlDevice, which works in
 * pulses on its own axis number. Callers construct the axis, call Initial with an INI section, and
 * only then move it. Initial reads pitch, PPR, timeouts and distances, and computes pulses-per-mm
 * before parsing the speed entries, because those are converted to pulses. When the axis is
 * offline, every device call is skipped and reports success, and position reads return 0. Each
 * failing call stores a message that LastError returns.
 */
using System;

using mjUtility.IniF;

namespace mjAutomationTools
{
    public class mjMotionAxis
    {
        /// <summary>
        /// When false, the device is never called: commands return true, and reads give 0 or a
        /// simulated value.
        /// </summary>
        protected bool m_online;
        protected int m_axis_id;
        protected mjMotionControlDevice m_control_device;
        /// <summary>
        /// m_device_axis_id is the axis number on the device. It can differ from m_axis_id, which
        /// is only reported through AxisID.
        /// </summary>
        protected int m_device_axis_id;

        /// <summary>
        /// pitch holds millimetres per revolution. Pulses per mm are PPR divided by pitch, so a
        /// pitch of 0 gives an infinite or NaN ratio.
        /// </summary>
        protected double m_pitch_mpr;
        protected string m_name;

        protected int m_cmd_ppr; // PPR = Pulse per Revolution
        protected int m_encoder_ppr;

        protected double m_cmd_ppm; // PPM = Pulse per Millimeter
        protected double m_encoder_ppm;

        protected bool m_ready;
        protected bool m_alarm;

        protected bool m_pos_el;
        protected bool m_neg_el;
        protected bool m_org;
        protected bool m_emg;
        protected bool m_inp;

        protected bool m_enabled;
        
        /// <summary>
        /// Returned by IsMotionDone when the axis is offline. SimulationMotionDoneStatus sets it,
        /// and it starts as true.
        /// </summary>
        protected bool m_offline_motion_done;

        protected mjMotionSpeedParam m_home_speed;
        protected mjMotionSpeedParam m_move_speed;
        protected mjMotionSpeedParamCollection m_move_speed_list;

        /// <summary>
        /// Filled only by LoadSpeedTemplate. No move or speed call in this class reads it.
        /// </summary>
        protected mjMotionSpeedParamCollection m_speed_template;

        protected double m_home_back_move_distance;
        protected double m_home_pre_move_distance;
        /// <summary>
        /// A value above zero turns on the command-versus-feedback check in IsMotionDone. Zero or
        /// below disables it.
        /// </summary>
        protected double m_feedback_diff_tolerance;

        protected int m_home_timeout;
        protected int m_move_timeout;

        protected string m_last_error;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int AxisID
        {
            get { return m_axis_id; }
        }

        public int DeviceAxisID
        {
            get { return m_device_axis_id; }
        }

        public double PitchMPR
        {
            get { return m_pitch_mpr; }
            // Both pulses-per-mm ratios are recomputed. For example, command PPR 10000 with pitch
            // 5 gives 2000 pulses/mm.
            set
            {
                m_pitch_mpr = value;
                m_cmd_ppm = m_cmd_ppr / m_pitch_mpr;
                m_encoder_ppm = m_encoder_ppr / m_pitch_mpr;
            }
        }

        public int CommandPPR
        {
            get { return m_cmd_ppr;}
            // Only the command ratio is recomputed here. The encoder ratio is left unchanged.
            set
            {
                m_cmd_ppr = value;
                m_cmd_ppm = m_cmd_ppr / m_pitch_mpr;
                
            }
        }

        public double CommandPPM
        {
            get { return m_cmd_ppm; }
        }

        public int EncoderPPR
        {
            get { return m_encoder_ppr; }
            set
            {
                m_encoder_ppr = value;
                m_encoder_ppm = m_encoder_ppr / m_pitch_mpr;
            }
        }

        public double EncoderPPM
        {
            get { return m_encoder_ppm; }
        }

        /// <summary>
        /// The status flags below have public setters and no logic. This class never writes them,
        /// so their values come from outside, for example from the device that receives this axis
        /// in RefreshAxisStatus.
        /// </summary>
        public bool IsReady
        {
            get { return m_ready; }
            set { m_ready = value; }
        }

        public bool IsAlarm
        {
            get { return m_alarm; }
            set { m_alarm = value; }
        }

        public bool InPostiveLimit
        {
            get { return m_pos_el; }
            set { m_pos_el = value; }
        }

        public bool InNegtiveLimit
        {
            get { return m_neg_el; }
            set { m_neg_el = value; }
        }

        public bool InOrigin
        {
            get { return m_org; }
            set { m_org = value; }
        }

        public bool IsEmergency
        {
            get { return m_emg; }
            set { m_emg = value; }
        }

        public bool InPosition
        {
            get { return m_inp; }
            set { m_inp = value; }
        }

        public bool IsEnabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public mjMotionSpeedParamCollection MoveSpeedParams
        {
            get { return m_move_speed_list; }
        }

        public mjMotionSpeedParamCollection SpeedTemplate
        {
            get { return m_speed_template; }
        }

        public bool IsCommandDone
        {
            get
            {
                // An offline axis always reports its command as done.
                if (!m_online) return true;

                if (m_control_device == null)
                {
                    m_last_error = "運動控制裝置未設定";
                    return false;
                }

                if (!m_control_device.IsCommandDone(m_device_axis_id))
                {
                    m_last_error = m_control_device.LastError;
                    return false;
                }

                return true;
            }
        }

        public bool IsMotionDone
        {
            get
            {
                // Offline, the result comes from the simulated flag instead of the device.
                if (!m_online) return m_offline_motion_done;

                if (m_control_device == null)
                {
                    m_last_error = "運動控制裝置未設定";
                    return false;
                }

                if (!m_control_device.IsMotionDone(m_device_axis_id))
                {
                    m_last_error = m_control_device.LastError;
                    return false;
                }

                // Even after the device reports motion done, the encoder position in mm must lie
                // within tolerance of the command position in mm. Example: pos 10.003, cmd 10.000,
                // tolerance 0.002 gives diff 0.003, so the call returns false.
                if (m_feedback_diff_tolerance > 0.0)
                {
                    double pos = 0;
                    double cmd = 0;
                    // The success results of both reads are ignored. A failed read leaves that
                    // value at 0.
                    GetPositionMM(out pos);
                    GetCommandMM(out cmd);
                    double diff = Math.Abs(pos - cmd);
                    if (diff > m_feedback_diff_tolerance)
                    {
                        m_last_error = "位置回朔誤差過大 " + diff.ToString("0.0000");
                        return false;
                    }
                }
                
                return true;
            }
        }

        public mjMotionSpeedParam HomeSpeed
        {
            get { return m_home_speed; }
        }

        public mjMotionSpeedParam MoveSpeed
        {
            get { return m_move_speed; }
        }

        public double HomeBackMoveDistance
        {
            get { return m_home_back_move_distance; }
            set { m_home_back_move_distance = value; }
        }

        /// <summary>
        /// Write-only. T_HomePreMove and S_HomePreMove read the stored distance.
        /// </summary>
        public double HomePreMoveDistance
        {
            set { m_home_pre_move_distance = value; }
        }

        public int HomeTimeout
        {
            get { return m_home_timeout; }
        }

        public int MoveTimeout
        {
            get { return m_move_timeout; }
        }

        public virtual string LastError
        {
            get { return m_last_error;}
        }

        protected int MM_To_Pulse(double mm)
        {
            // The cast truncates toward zero. Example: 2.3456 mm at 2000 pulses/mm is 4691.2,
            // which becomes 4691.
            return (int)(mm * m_cmd_ppm);
        }

        protected double Pulse_To_MM(int pulse)
        {
            // Uses the command ratio, never the encoder ratio.
            return pulse / m_cmd_ppm;
        }

        /// <summary>
        /// Parses a key whose value is six comma-separated numbers: start velocity, max velocity,
        /// accel time, decel time, accel range and decel range. The velocities and ranges are given
        /// in mm and converted with the current m_cmd_ppm. Example: "10,100,0.1,0.1,0,0" at 2000
        /// pulses/mm gives StartVel 20000 and MaxVel 200000.
        /// </summary>
        protected mjMotionSpeedParam InitialSpeedParam(SectionData section_data, string key_name)
        {
            if (section_data == null) return null;
            if (!section_data.IsKeyExists(key_name)) return null;

            string str = section_data[key_name].ValueString;
            // Empty entries are dropped, so "10,,100,..." shifts the later fields left. Fewer than
            // six entries returns null, and entries past the sixth are ignored.
            var split = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (split.Length >= 6)
            {
                double start_vel_mm;
                double max_vel_mm;
                double acc_time;
                double dec_time;
                double acc_range_mm, dec_range_mm;

                // TryParse writes 0 on failure, so a field that cannot be parsed becomes 0 instead
                // of rejecting the entry.
                double.TryParse(split[0].Trim(), out start_vel_mm);
                double.TryParse(split[1].Trim(), out max_vel_mm);
                double.TryParse(split[2].Trim(), out acc_time);
                double.TryParse(split[3].Trim(), out dec_time);
                double.TryParse(split[4].Trim(), out acc_range_mm);
                double.TryParse(split[5].Trim(), out dec_range_mm);
                return new mjMotionSpeedParam(key_name) { CommandPPM = m_cmd_ppm, StartVel = MM_To_Pulse(start_vel_mm), MaxVel = MM_To_Pulse(max_vel_mm), AccTime = acc_time, DecTime = dec_time, AccRange = MM_To_Pulse(acc_range_mm), DecRange = MM_To_Pulse(dec_range_mm) };
            }
            return null;
        }

        protected virtual bool SetHomeSpeed(mjMotionSpeedParam speed)
        {
            // Offline, this returns true without storing the speed, so HomeSpeed stays null.
            if (!m_online) return true;


            if (m_control_device == null)
            {
                m_last_error = m_name + "運動控制裝置未設定";
                return false;
            }

            // A null speed from a missing or malformed HomeSpeed key is rejected by the base
            // device. That makes Initial fail when the axis is online.
            if (!m_control_device.SetHomeSpeed(m_device_axis_id, speed))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            m_home_speed = speed;
            return true;
        }

        /// <summary>
        /// These are virtual hooks that Initial uses to build the speed list.
        /// </summary>
        protected virtual void AddMoveSpeed(mjMotionSpeedParam speed)
        {
            m_move_speed_list.Add(speed);
        }

        protected virtual void ClearMoveSpeed()
        {
            m_move_speed_list.Clear();
        }

        public mjMotionAxis(bool online, int axis_id, mjMotionControlDevice control_device, int device_axis_id)
        {
            m_online = online;
            m_axis_id = axis_id;
            m_device_axis_id = device_axis_id;

            // control_device must be non-null, because its MaxAxisNum is read here. An
            // out-of-range device axis leaves the device null, so later online calls fail with the
            // "device not set" message.
            if (m_device_axis_id < 0 || m_device_axis_id >= control_device.MaxAxisNum) m_control_device = null;
            else m_control_device = control_device;

            m_move_speed_list = new mjMotionSpeedParamCollection();
            m_speed_template = new mjMotionSpeedParamCollection();

            m_offline_motion_done = true;
        }

        ~mjMotionAxis()
        {
            m_move_speed_list.Clear();
            m_speed_template.Clear();
        }

        public virtual bool Initial(IniFile ini_file, string section_name)
        {
            if (ini_file == null)
            {
                m_last_error = m_name + "設定檔未指定";
                return false;
            }

            if (!ini_file.IsSectionExists(section_name))
            {
                m_last_error = m_name + "設定檔未設定";
                return false;
            }

            // Missing file or missing section fails here, before any field changes.
            return Initial(ini_file[section_name]);
        }

        public virtual bool Initial(SectionData section_data)
        {
            if (section_data == null)
            {
                m_last_error = m_name + "設定檔內容未指定";
                return false;
            }

            // Fields are overwritten one by one. A failure part-way leaves a mix of new and old
            // settings.
            m_name = section_data["Name"].ValueString;

            // The AND lets the config switch an online axis offline, but never switch an offline
            // axis online.
            m_online = m_online && section_data["Online"].ValueBoolean;

            m_pitch_mpr = section_data["PitchMPR"].ValueDouble;

            m_cmd_ppr = section_data["CommandPPR"].ValueInt32; // 驅動器設定
            m_encoder_ppr = section_data["EncoderPPR"].ValueInt32; // 驅動器設定

            m_home_back_move_distance = section_data["HomeBackMoveDistance"].ValueDouble;
            m_home_pre_move_distance = section_data["HomePreMoveDistance"].ValueDouble;
            m_feedback_diff_tolerance = section_data["FeedbackDiffTolerance"].ValueDouble;

            m_home_timeout = section_data["HomeTimeout"].ValueInt32;
            m_move_timeout = section_data["MoveTimeout"].ValueInt32;

            // The ratios must be set before the speed entries below are parsed, because
            // InitialSpeedParam converts mm with m_cmd_ppm.
            m_cmd_ppm = m_cmd_ppr / m_pitch_mpr;
            m_encoder_ppm = m_encoder_ppr / m_pitch_mpr;

            if (!SetHomeSpeed(InitialSpeedParam(section_data, "HomeSpeed")))
            {
                return false;
            }

            // The list is cleared so that calling Initial again replaces the speeds instead of
            // appending to them.
            ClearMoveSpeed();

            // MoveSpeedList names other keys in the same section, e.g. "S1, S2". Names that have
            // no key, or whose value has fewer than six fields, are skipped without an error.
            string str = section_data["MoveSpeedList"].ValueString;
            var split = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach(var item in split)
            {
                string speed_name = item.Trim();
                if (section_data.IsKeyExists(speed_name))
                {
                    var speed = InitialSpeedParam(section_data, speed_name);
                    if (speed != null) AddMoveSpeed(speed);
                }
            }

            // At least one usable move speed is required.
            if (m_move_speed_list.Count == 0)
            {
                m_last_error = m_name + "速度設定異常!";
                return false;
            }

            // The first listed speed is selected and the result is ignored. Offline, m_move_speed
            // stays null.
            this.SetMoveSpeed(m_move_speed_list[0].Name); // 預設S1

            m_last_error = "N/A";
            return true;
        }

        public bool LoadSpeedTemplate(IniFile ini_file, string section_name)
        {
            if (ini_file == null)
            {
                m_last_error = m_name + "設定檔未指定";
                return false;
            }

            if (!ini_file.IsSectionExists(section_name))
            {
                m_last_error = m_name + "設定檔未設定";
                return false;
            }

            return LoadSpeedTemplate(ini_file[section_name]);
        }
        /// <summary>
        /// Entries accumulate across calls, because the template is never cleared here. A non-null
        /// section always returns true, even when no entry parsed.
        /// </summary>
        public bool LoadSpeedTemplate(SectionData section_data)
        {

            if (section_data == null)
            {
                m_last_error = m_name + "設定檔內容未指定";
                return false;
            }

            string str = section_data["MoveSpeedList"].ValueString;
            var split = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in split)
            {
                string speed_name = item.Trim();
                if (section_data.IsKeyExists(speed_name))
                {
                    var speed = InitialSpeedParam(section_data, speed_name);
                    if (speed != null) m_speed_template.Add(speed);
                }
            }

            m_last_error = "N/A";
            return true;
        }

        public virtual bool SetMoveSpeed(string speed_name)
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            

            // The string indexer returns null for an unknown name. The base device then rejects it
            // with its own error, and m_move_speed is left unchanged.
            if (!m_control_device.SetMoveSpeed(m_device_axis_id, m_move_speed_list[speed_name]))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }
            
            // The name is looked up again. If names repeat, the first match wins both times.
            m_move_speed = m_move_speed_list[speed_name];
            return true;
        }

        public virtual bool SetMoveSpeed(mjMotionSpeedParam speed)
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (speed == null)
            {
                m_last_error = "速度參數未設定";
                return false;
            }

            if (!m_control_device.SetMoveSpeed(m_device_axis_id, speed))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            m_move_speed = speed;
            return true;
        }

        public virtual bool ServoOn(bool on)
        {
            if (!m_online) return true;
            
            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }
            
            if (!m_control_device.ServoOn(m_device_axis_id, on))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A distance below 1e-8 in magnitude counts as zero and skips the move with success. The
        /// same threshold is used by the three methods below.
        /// </summary>
        public bool T_HomeBackMove()
        {
            if (Math.Abs(m_home_back_move_distance) < 0.00000001) return true;
            return this.T_MoveRelativeMM(m_home_back_move_distance);
        }

        public bool S_HomeBackMove()
        {
            if (Math.Abs(m_home_back_move_distance) < 0.00000001) return true;
            return this.S_MoveRelativeMM(m_home_back_move_distance);
        }

        public bool T_HomePreMove()
        {
            if (Math.Abs(m_home_pre_move_distance) < 0.00000001) return true;
            return this.T_MoveRelativeMM(m_home_pre_move_distance);
        }

        public bool S_HomePreMove()
        {
            if (Math.Abs(m_home_pre_move_distance) < 0.00000001) return true;
            return this.S_MoveRelativeMM(m_home_pre_move_distance);
        }

        /// <summary>
        /// Unlike the mm-based methods, this and the pulse-based methods below do not update
        /// m_last_error on failure. A null device returns false silently.
        /// </summary>
        public virtual bool HomeMove()
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;

            return m_control_device.HomeMove(m_device_axis_id);
        }

        public virtual bool T_MoveRelativePulse(int distance)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;

            return m_control_device.T_MoveRelative(m_device_axis_id, distance);
        }

        public virtual bool T_MoveAbsolutePulse(int position)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;

            return m_control_device.T_MoveAbsolute(m_device_axis_id, position);
        }

        public virtual bool S_MoveRelativePulse(int distance)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;

            return m_control_device.S_MoveRelative(m_device_axis_id, distance);
        }

        public virtual bool S_MoveAbsolutePulse(int position)
        {
            if (!m_online) return true;
            if (m_control_device == null) return false;

            return m_control_device.S_MoveAbsolute(m_device_axis_id, position);
        }

        public virtual bool T_MoveRelativeMM(double distance)
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            // Truncated like MM_To_Pulse. Example: 0.0004 mm at 2000 pulses/mm is 0.8, which
            // becomes 0 pulses. The other three mm moves convert the same way.
            int tar_pos = (int)(distance * m_cmd_ppm);

            if (!m_control_device.T_MoveRelative(m_device_axis_id, tar_pos))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool T_MoveAbsoluteMM(double position)
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            int tar_pos = (int)(position * m_cmd_ppm);

            if (!m_control_device.T_MoveAbsolute(m_device_axis_id, tar_pos))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool S_MoveRelativeMM(double distance)
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            int tar_pos = (int)(distance * m_cmd_ppm);

            if (!m_control_device.S_MoveRelative(m_device_axis_id, tar_pos))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool S_MoveAbsoluteMM(double position)
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            int tar_pos = (int)(position * m_cmd_ppm);

            if (!m_control_device.S_MoveAbsolute(m_device_axis_id, tar_pos))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base device only validates the axis number and returns true. Any actual motion
        /// depends on the concrete device.
        /// </summary>
        public virtual bool T_MoveForward()
        {
            if (!m_online) return true;
            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.T_MoveForward(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool T_MoveBackward()
        {
            if (!m_online) return true;
            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.T_MoveBackward(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool S_MoveForward()
        {
            if (!m_online) return true;
            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.S_MoveForward(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool S_MoveBackward()
        {
            if (!m_online) return true;
            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.S_MoveBackward(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool DecelerateStop()
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.DecelerateStop(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool EmergencyStop()
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.EmergencyStop(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool Reset()
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.Reset(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool ResetPosition()
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.ResetPosition(m_device_axis_id))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// pos is 0 whenever the call returns early, including offline.
        /// </summary>
        public virtual bool GetPositionPulse(out int pos)
        {
            pos = 0;
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.GetPosition(m_device_axis_id, out pos))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool GetCommandPulse(out int cmd)
        {
            cmd = 0;
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (!m_control_device.GetCommand(m_device_axis_id, out cmd))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        public virtual bool GetPositionMM(out double pos)
        {
            pos = 0;
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            int p;
            if (!m_control_device.GetPosition(m_device_axis_id, out p))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            // Feedback is converted with the encoder ratio, while GetCommandMM uses the command
            // ratio. Example: pitch 5, encoder PPR 4000 and command PPR 10000 turn encoder 8000
            // and command 20000 both into 10 mm.
            pos = p / m_encoder_ppm;
            return true;
        }

        public virtual bool GetCommandMM(out double cmd)
        {
            cmd = 0;
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            int c;
            if (!m_control_device.GetCommand(m_device_axis_id, out c))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            cmd = c / m_cmd_ppm;
            return true;
        }

        public virtual bool RefreshAxisStatus()
        {
            if (!m_online) return true;

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            // The whole axis object is handed to the device.
            if (!m_control_device.RefreshAxisStatus(this))
            {
                m_last_error = m_control_device.LastError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Single Aixs Absolute position compare (inpostion position) based on feedback
        /// </summary>
        /// <param name="pos">Target Position</param>
        /// <param name="tolerence">Allowable error</param>
        /// <returns></returns>
        public bool IsPositionAt(double pos, double tolerence)
        {
            // A failed read returns false. Offline the position reads 0, so the result is true
            // only when the target lies within the tolerance of 0.
            double cur_pos;
            if (!this.GetPositionMM(out cur_pos)) return false;
            if (Math.Abs(cur_pos - pos) > tolerence) return false;

            return true;
        }

        /// <summary>
        /// Single Aixs Absolute position compare (inpostion position) based on feedback
        /// </summary>
        /// <param name="pos">Target Position</param>
        /// <param name="postive_tolerence">positive Allowable error</param>
        /// <param name="negtive_tolerence">negtive Allowable error</param>
        /// <returns></returns>
        public bool IsPositionAt(double pos, double postive_tolerence, double negtive_tolerence)
        {
            double cur_pos;
            if (!this.GetPositionMM(out cur_pos)) return false;
            // The window is asymmetric. Example: pos 10, positive 0.1, negative 0.2 accepts 9.8
            // through 10.1 inclusive.
            if (cur_pos > pos + postive_tolerence) return false;
            if (cur_pos < pos - negtive_tolerence) return false;

            return true;
        }

        public bool IsPositionOver(double pos, double tolerence)
        {
            double cur_pos;
            // Inclusive: pos 10 with tolerance 0.5 returns true from 10.5 upward. A failed read
            // returns false.
            if (!this.GetPositionMM(out cur_pos)) return false;
            if (cur_pos >= pos + tolerence) return true;

            return false;
        }

        public bool IsPositionUnder(double pos, double tolerence)
        {
            double cur_pos;
            // Inclusive: pos 10 with tolerance 0.5 returns true at 9.5 and below.
            if (!this.GetPositionMM(out cur_pos)) return false;
            if (cur_pos <= pos - tolerence) return true;

            return false;
        }

        public void SimulationMotionDoneStatus(bool on)
        {
            // Ignored while the axis is online.
            if (!m_online) m_offline_motion_done = on;
        }
    }

    /// <summary>
    /// Ordered, index-based list of axes with no extra behaviour.
    /// </summary>
    public class mjMotionAxes : System.Collections.ObjectModel.Collection<mjMotionAxis>
    {
        public mjMotionAxes()
        {
        }
    }
}
