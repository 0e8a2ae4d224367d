/*
 * Drives a four-axis motion module through the AMONet library, addressed by a ring number and a
 * device number that every AMONet call receives. Initial reads seventeen comma-separated per-axis
 * keys from an INI section through the three Read*Data helpers. When online, it then initializes
 * the ring through mjAdvantechPCI1202U and the module, and pushes each setting to each axis
 * through the public setters. Most axis methods check the axis index, return success without
 * touching hardware when m_online is false, and treat a negative library result as a failure
 * recorded in m_last_error and the log. Compare settings are stored once for the device and reused
 * by every compare call.
 */
using System;
using System.Windows.Forms;

namespace mjAutomationTools
{
    #region F_Advantech_IO_Library

    #endregion F_Advantech_IO_Library

    #region F_Advantech_Motion_Library_PCI1240
    /// <summary>
    /// Implements the mjMotionControlDevice overrides for this module. Axis indexes run from 0 to
    /// m_max_axis_num - 1 and are cast to UInt16 for the library. Most axis methods reject an index
    /// outside that range with the same message and without writing to the log.
    /// </summary>
    public class mjAdvantechAMAX1240 : mjMotionControlDevice
    {
        #region C_Local_Define

        /// <summary>
        /// Ring number passed to mjAdvantechPCI1202U.Initial and used as the first argument of
        /// every AMONet call; Initial accepts only 0 or 1 from the config.
        /// </summary>
        private UInt16 m_ring_id;
        /// <summary>
        /// Device number on that ring, used as the second argument of every AMONet call; Initial
        /// accepts 0 to 64.
        /// </summary>
        private UInt16 m_device_ip;
        /// <summary>
        /// Per-axis homing direction, kept only in memory. SetHomeDirection writes it, even
        /// offline, and HomeMove casts it to Byte for the home start call. Until it is set, each
        /// entry holds the enum's zero value.
        /// </summary>
        private mjHomeDirection[] m_home_direction;

        /// <summary>
        /// These four compare settings are device-wide, not per axis. SetCompareSetting overwrites
        /// all of them for any valid axis_id. SetComparePosition, SetCompareTable and
        /// SetCompareAuto send them for whichever axis they target, and SetCompareDisable reuses
        /// only the source.
        /// </summary>
        private mjCompareSource m_compare_source;
        private mjPulseMode m_pulse_mode;
        private mjPulseLogic m_pulse_logic;
        private mjPulseWidth m_pulse_width;
        #endregion C_Local_Define

        #region C_Public_properties
        /// <summary>
        /// The setter stores any value without the 0 to 1 check that Initial applies. Initial
        /// overwrites whatever was set here with the configured RingID.
        /// </summary>
        public UInt16 RingID
        {
            get
            {
                return m_ring_id;
            }
            set
            {
                m_ring_id = value;
            }
        }
        /// <summary>
        /// The setter stores any value without the 0 to 64 check that Initial applies. Initial
        /// overwrites it with the configured DeviceIP.
        /// </summary>
        public UInt16 DeviceIP
        {
            get
            {
                return m_device_ip;
            }
            set
            {
                m_device_ip = value;
            }
        }
        #endregion C_Public_properties
        /// <summary>
        /// Adds no I/O pins. RefreshOutputStatus always reports success and OutputSwitch always
        /// reports failure, so the I/O side of the base class does nothing for this device.
        /// </summary>
        protected override void CreateIOPinList()
        {
        }

        protected override bool RefreshOutputStatus()
        {
            return true;
        }

        protected override bool OutputSwitch(int pin_id, bool on)
        {
            return false;
        }

        /// <summary>
        /// Parses the value of key_name as at least four comma-separated integers and returns
        /// exactly the first four. A null section, a missing key, fewer than four non-empty
        /// entries, or an unparsable entry among the first four yields an empty array, which
        /// Initial treats as a config error. Entries after the fourth are never parsed, so
        /// "1,2,3,4,x" returns {1,2,3,4}, while "1,2,3" returns an empty array.
        /// </summary>
        protected int[] ReadInt32Data(mjUtility.IniF.SectionData section_data, string key_name)
        {
            if (section_data == null) return new int[0];
            if (!section_data.IsKeyExists(key_name)) return new int[0];
            var key_string = section_data[key_name].ValueString;
            // RemoveEmptyEntries drops only zero-length pieces, so "10, 20,,30,40,50" splits into
            // five entries and returns {10,20,30,40}. A piece made only of spaces survives the
            // split, becomes empty after Trim, fails to parse and makes the whole result empty.
            var str = key_string.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (str.Length >= 4)
            {
                var int_data = new int[4];
                for (int i = 0; i < int_data.Length; i++)
                {
                    // Parsing stops at the first bad entry, so "1,x,3,4" returns an empty array
                    // rather than a partial one.
                    if (!int.TryParse(str[i].Trim(), out int_data[i]))
                        return new int[0];
                }
                return int_data;
            }
            else
            {
                return new int[0];
            }
        }

        /// <summary>
        /// Follows the same four-value rule as ReadInt32Data but parses with bool.TryParse, which
        /// accepts only "true" or "false" in any letter case. For example "true, False,TRUE,false"
        /// returns {true,false,true,false}, while a "1" or "yes" among the first four entries makes
        /// the result empty.
        /// </summary>
        protected bool[] ReadBooleanData(mjUtility.IniF.SectionData section_data, string key_name)
        {
            if (section_data == null) return new bool[0];
            if (!section_data.IsKeyExists(key_name)) return new bool[0];
            var key_string = section_data[key_name].ValueString;
            var str = key_string.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (str.Length >= 4)
            {
                var bool_data = new bool[4];
                for (int i = 0; i < bool_data.Length; i++)
                {
                    if (!bool.TryParse(str[i].Trim(), out bool_data[i]))
                        return new bool[0];
                }
                return bool_data;
            }
            else
            {
                return new bool[0];
            }
        }

        /// <summary>
        /// Follows the same four-value rule, parsing with double.TryParse under the current
        /// culture. Because commas separate the entries, a decimal comma cannot be used: "1,5,2,3"
        /// reads as the four values 1, 5, 2 and 3, not as 1.5.
        /// </summary>
        protected double[] ReadDoubleData(mjUtility.IniF.SectionData section_data, string key_name)
        {
            if (section_data == null) return new double[0];
            if (!section_data.IsKeyExists(key_name)) return new double[0];
            var key_string = section_data[key_name].ValueString;
            var str = key_string.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (str.Length >= 4)
            {
                var double_data = new double[4];
                for (int i = 0; i < double_data.Length; i++)
                {
                    if (!double.TryParse(str[i].Trim(), out double_data[i]))
                        return new double[0];
                }
                return double_data;
            }
            else
            {
                return new double[0];
            }
        }

        #region C_Constructor
        /// <summary>
        /// Passes the online flag and an axis count of 4 to the base, sets the device type and
        /// zeroes the ring and device numbers. It sizes m_home_direction by m_max_axis_num, so that
        /// field must already hold its value when this body runs.
        /// </summary>
        public mjAdvantechAMAX1240(bool online) : base(online, 4)
        {
            m_device_type = mjMotionDeviceType.AMAX1240;
            m_ring_id = 0;
            m_device_ip = 0;
            m_home_direction = new mjHomeDirection[m_max_axis_num];
        }
        ~mjAdvantechAMAX1240()
        {
        }
        #endregion C_Constructor

        #region C_Public_function

        /// <summary>
        /// Works in three phases and stops at the first failure. It runs base.Initial, then reads
        /// and checks RingID, DeviceIP and the seventeen four-value keys, then (online only)
        /// initializes the ring and module and sets up each axis. Because every key is parsed
        /// before any hardware call, a bad config entry fails without initializing the ring.
        /// Offline, each setter returns right after its axis check, so unmapped enum codes in the
        /// config are rejected only when online.
        /// </summary>
        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            if (!base.Initial(section_data))
            {
                return false;
            }

            // Accepted ring numbers are 0 and 1. The value is stored in m_ring_id before the
            // check, so a rejected value stays there.
            m_ring_id = (UInt16)section_data["RingID"].ValueInt32;
            if (m_ring_id < 0 || m_ring_id > 1)
            {
                m_last_error = this.m_name + " RingID 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            // Accepted device numbers run from 0 to 64 inclusive, so 64 passes and 65 fails.
            m_device_ip = (UInt16)section_data["DeviceIP"].ValueInt32;
            if (m_device_ip < 0 || m_device_ip > 64)
            {
                m_last_error = this.m_name + " DeviceIP 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            // Each key must yield four values, one per axis in axis order. For example,
            // FeedbackSource=1,1,0,0 gives axes 0 and 1 the code 1 and axes 2 and 3 the code 0.
            // The loop below casts these codes straight to the enum types, so the member a code
            // selects depends on that enum's declaration.
            var feedback_src = ReadInt32Data(section_data, "FeedbackSource");
            if (feedback_src.Length == 0)
            {
                m_last_error = this.m_name + " : FeedbackSource 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var pulse_input_mode = ReadInt32Data(section_data, "InputMode");
            if (pulse_input_mode.Length == 0)
            {
                m_last_error = this.m_name + " : InputMode 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            // InputInverse is read as booleans and is sent together with InputMode to
            // SetPulseInputMode for the same axis.
            var pulse_inverse = ReadBooleanData(section_data, "InputInverse");
            if (pulse_inverse.Length == 0)
            {
                m_last_error = this.m_name + " : InputInverse 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var pulse_output_mode = ReadInt32Data(section_data, "OutputMode");
            if (pulse_output_mode.Length == 0)
            {
                m_last_error = this.m_name + " : OutputMode 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var limit_mode = ReadInt32Data(section_data, "LimitMode");
            if (limit_mode.Length == 0)
            {
                m_last_error = this.m_name + " : LimitMode 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            // EnableSoftwareLimit and SoftwareLimitMode go together to EnableSoftwareLimit. An
            // axis's mode code is ignored when its flag is false.
            var enable_s_limit = ReadBooleanData(section_data, "EnableSoftwareLimit");
            if (enable_s_limit.Length == 0)
            {
                m_last_error = this.m_name + " : EnableSoftwareLimit 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var s_limit_mode = ReadInt32Data(section_data, "SoftwareLimitMode");
            if (s_limit_mode.Length == 0)
            {
                m_last_error = this.m_name + " : SoftwareLimitMode 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            // The limit values are integers passed unchanged to SetSoftwareLimit, positive first.
            var p_limit = ReadInt32Data(section_data, "SoftwarePositiveLimit");
            if (p_limit.Length == 0)
            {
                m_last_error = this.m_name + " : SoftwarePositiveLimit 設定錯誤!";

                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var n_limit = ReadInt32Data(section_data, "SoftwareNegativeLimit");
            if (n_limit.Length == 0)
            {
                m_last_error = this.m_name + " : SoftwareNegativeLimit 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            // An axis's INPActiveLogic code matters only where EnableINP is true for that axis.
            var enable_inp = ReadBooleanData(section_data, "EnableINP");
            if (enable_inp.Length == 0)
            {
                m_last_error = this.m_name + " : EnableINP 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var inp_logic = ReadInt32Data(section_data, "INPActiveLogic");
            if (inp_logic.Length == 0)
            {
                m_last_error = this.m_name + " : INPActiveLogic 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            // AlarmMode is cast to mjStopMode, the same enum LimitMode uses, and is sent with
            // AlarmActiveLogic to SetAlarmMode.
            var alm_mode = ReadInt32Data(section_data, "AlarmMode");
            if (alm_mode.Length == 0)
            {
                m_last_error = this.m_name + " : AlarmMode 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var alm_logic = ReadInt32Data(section_data, "AlarmActiveLogic");
            if (alm_logic.Length == 0)
            {
                m_last_error = this.m_name + " : AlarmActiveLogic 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            // HomeMode is paired in SetHomeMode with ORGActiveLogic, which is read after
            // HomeDirection. HomeDirection goes alone to SetHomeDirection.
            var home_mode = ReadInt32Data(section_data, "HomeMode");
            if (home_mode.Length == 0)
            {
                m_last_error = this.m_name + " : HomeMode 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var home_dir = ReadInt32Data(section_data, "HomeDirection");
            if (home_dir.Length == 0)
            {
                m_last_error = this.m_name + " : HomeDirection 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            var org_logic = ReadInt32Data(section_data, "ORGActiveLogic");
            if (org_logic.Length == 0)
            {
                m_last_error = this.m_name + " : ORGActiveLogic 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            // MoveRatio is the only key read as doubles and is passed per axis to SetMoveRatio.
            var move_ratio = ReadDoubleData(section_data, "MoveRatio");
            if (move_ratio.Length == 0)
            {
                m_last_error = this.m_name + " : MoveRatio 設定錯誤!";
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            // Hardware initialization runs only online and before any per-axis call: first the
            // ring through mjAdvantechPCI1202U, then this module by ring and device number. A ring
            // failure copies that class's LastError with no log entry here. A module failure is
            // any nonzero result, unlike the per-axis calls, which fail only on negative results.
            if (m_online)
            {
                if (!mjAdvantechPCI1202U.Initial(m_ring_id))
                {
                    m_last_error = mjAdvantechPCI1202U.LastError;
                    return false;
                }
                if (AMONetLib.AMONet._mnet_m4_initial(m_ring_id, m_device_ip) != 0)
                {
                    m_last_error = this.m_name + "初始化失敗!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
                }
            }
            // Axes are configured one after another, each setting in a fixed order. The first
            // failing setter ends Initial with its own m_last_error. Earlier axes, and earlier
            // settings of the current axis, stay applied to the module.
            for (int i=0; i< m_max_axis_num; i++)
            {
                if (!this.SetFeedbackSource(i, (mjFeedbackSource)feedback_src[i]))
                {
                    return false;
                }
                if (!this.SetPulseInputMode(i, (mjPulseInputMode)pulse_input_mode[i], pulse_inverse[i]))
                {
                    return false;
                }
                if (!this.SetPulseOutputMode(i, (mjPulseOutputMode)pulse_output_mode[i]))
                {
                    return false;
                }
                if (!this.SetLimitMode(i, (mjStopMode)limit_mode[i]))
                {
                    return false;
                }
                if (!this.EnableSoftwareLimit(i, enable_s_limit[i], (mjSoftLimitActiveMode)s_limit_mode[i]))
                {
                    return false;
                }
                if (!this.SetSoftwareLimit(i, p_limit[i], n_limit[i]))
                {
                    return false;
                }
                if (!this.EnableINP(i, enable_inp[i], (mjSignalActiveLogic)inp_logic[i]))
                {
                    return false;
                }
                if (!this.SetAlarmMode(i, (mjStopMode)alm_mode[i], (mjSignalActiveLogic)alm_logic[i]))
                {
                    return false;
                }
                if (!this.SetHomeMode(i, (mjHomeMode)home_mode[i], (mjSignalActiveLogic)org_logic[i]))
                {
                    return false;
                }
                // This is the only setter in the loop that also stores its value offline, because
                // it only writes memory.
                if(!this.SetHomeDirection(i, (mjHomeDirection)home_dir[i]))
                {
                    return false;
                }
                if (!this.SetMoveRatio(i, move_ratio[i]))
                {
                    return false;
                }
            }
            return true;
        }





        public override bool Close()
        {
            //Advantech 不需進行關閉。
            return true;
        }

        /// <summary>
        /// The axis check comes before the online check. An out-of-range axis therefore fails even
        /// offline, while an unmapped enum value fails only online.
        /// </summary>
        public virtual bool SetFeedbackSource(int axis_id, mjFeedbackSource feedback_src)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            switch (feedback_src)
            {
                // ExternalFeedback maps to 0 and Command maps to 1. Any other enum value fails before
                // the hardware is touched.
                case mjFeedbackSource.ExternalFeedback:
                    res =AMONetLib.AMONet._mnet_m4_set_feedback_src(m_ring_id, m_device_ip, (UInt16)axis_id, 0);
                    break;
                case mjFeedbackSource.Command:
                    res =AMONetLib.AMONet._mnet_m4_set_feedback_src(m_ring_id, m_device_ip, (UInt16)axis_id, 1);
                    break;
                default:
                    m_last_error = this.m_name + "設定 Feedback Source 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }
            // Only negative library results count as failure; zero and positive results pass. The
            // same test follows every AMONet call in this class except the module initialization
            // in Initial.
            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Feedback Source 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the four input modes to codes 0 to 3 in case order (AB 1X, 2X, 4X, then CW_CCW) and
        /// the inverse flag to 1 or 0, then sends both in one call. For example, AB_Phase_4X with
        /// pulse_inverse true sends 2 and 1.
        /// </summary>
        public virtual bool SetPulseInputMode(int axis_id, mjPulseInputMode pulse_input_mode, bool pulse_inverse)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            UInt16 input_src;
            switch (pulse_input_mode)
            {
                case mjPulseInputMode.AB_Phase_1X:
                    input_src = 0;
                    break;
                case mjPulseInputMode.AB_Phase_2X:
                    input_src = 1;
                    break;
                case mjPulseInputMode.AB_Phase_4X:
                    input_src = 2;
                    break;
                case mjPulseInputMode.CW_CCW:
                    input_src = 3;
                    break;
                default:
                    m_last_error = this.m_name + "設定 Pulse Input Mode 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }
            UInt16 pls_ipt_logic;
            if (pulse_inverse)
            {
                pls_ipt_logic = 1;
            }
            else
            {
                pls_ipt_logic = 0;
            }
            res = AMONetLib.AMONet._mnet_m4_set_pls_iptmode(m_ring_id, m_device_ip, (UInt16)axis_id, input_src, pls_ipt_logic);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Pulse Input Mode 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any enum value outside the eight cases fails before the library call is made.
        /// </summary>
        public virtual bool SetPulseOutputMode(int axis_id, mjPulseOutputMode pulse_output_mode)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            UInt16 output_mode;
            switch (pulse_output_mode)
            {
                case mjPulseOutputMode.OUT_FallEdge_DIR_High:
                    output_mode = 0;
                    break;
                case mjPulseOutputMode.OUT_RiseEdge_DIR_High:
                    output_mode = 1;
                    break;
                case mjPulseOutputMode.OUT_FallEdge_DIR_Low:
                    output_mode = 2;
                    break;
                case mjPulseOutputMode.OUT_RiseEdge_DIR_Low:
                    output_mode = 3;
                    break;
                case mjPulseOutputMode.CW_CCW_FallEdge:
                    output_mode = 4;
                    break;
                case mjPulseOutputMode.AB_Phase:
                    output_mode = 5;
                    break;
                case mjPulseOutputMode.BA_Phase:
                    output_mode = 6;
                    break;
                case mjPulseOutputMode.CW_CCW_RiseEdge:
                    output_mode = 7;
                    break;
                default:
                    m_last_error = this.m_name + "設定 Pulse Output Mode 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }
            // The output codes 1 to 7 follow the order of the cases above, and
            // OUT_FallEdge_DIR_High is 0.
            res = AMONetLib.AMONet._mnet_m4_set_pls_outmode(m_ring_id, m_device_ip, (UInt16)axis_id, output_mode);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Pulse Output Mode 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        public virtual bool SetLimitMode(int axis_id, mjStopMode stop_mode)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            UInt16 limit_mode;
            switch (stop_mode)
            {
                case mjStopMode.Immediately:
                    limit_mode = 0;
                    break;
                case mjStopMode.SlowDown:
                    limit_mode = 1;
                    break;
                default:
                    m_last_error = this.m_name + "設定 Limit Mode 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }
            // Immediately maps to 0 and slow-down maps to 1. The alarm stop setting uses the same
            // mapping.
            res = AMONetLib.AMONet._mnet_m4_set_el(m_ring_id, m_device_ip, (UInt16)axis_id, limit_mode);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Limit Mode 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// When enabling, ImmediatelyStop sends 1 and SlowDownStop sends 2; there is no 0 code
        /// here, unlike SetLimitMode. When disabling, a separate library call is made and stop_mode
        /// is ignored, so even an unmapped mode succeeds. The limit positions themselves come from
        /// SetSoftwareLimit, which Initial calls right after this.
        /// </summary>
        public virtual bool EnableSoftwareLimit(int axis_id, bool enable, mjSoftLimitActiveMode stop_mode)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            if (enable)
            {
                Byte stop_mode_config;
                switch (stop_mode)
                {
                    case mjSoftLimitActiveMode.ImmediatelyStop:
                        stop_mode_config = 1;
                        break;
                    case mjSoftLimitActiveMode.SlowDownStop:
                        stop_mode_config = 2;
                        break;
                    default:
                        m_last_error = this.m_name + "開關 Software Limit 異常!";
                        m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                        return false;
                }
                res = AMONetLib.AMONet._mnet_m4_enable_soft_limit(m_ring_id, m_device_ip, (UInt16)axis_id, stop_mode_config);
            }
            else
            {
                res = AMONetLib.AMONet._mnet_m4_disable_soft_limit(m_ring_id, m_device_ip, (UInt16)axis_id);
            }

            if (res < 0)
            {
                m_last_error = this.m_name + "開關 Software Limit 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes both limits unchanged, positive before negative. This method does no comparison
        /// between them.
        /// </summary>
        public virtual bool SetSoftwareLimit(int axis_id, int pos_limit, int neg_limit)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_set_soft_limit(m_ring_id, m_device_ip, (UInt16)axis_id, pos_limit, neg_limit);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Software Limit 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// When enabled, sends flag 1 with logic 0 for ActiveHigh or 1 for ActiveLow. When
        /// disabled, sends 0 and 0 and ignores active_logic, so an unmapped logic value fails only
        /// when enabling.
        /// </summary>
        public virtual bool EnableINP(int axis_id, bool enable, mjSignalActiveLogic active_logic)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            if (enable)
            {
                UInt16 phy_logic;
                switch (active_logic)
                {
                    case mjSignalActiveLogic.ActiveHigh:
                        phy_logic = 0;
                        break;
                    case mjSignalActiveLogic.ActiveLow:
                        phy_logic = 1;
                        break;
                    default:
                        m_last_error = this.m_name + "設定 INP 異常!";
                        m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                        return false;
                }
                res = AMONetLib.AMONet._mnet_m4_set_inp(m_ring_id, m_device_ip, (UInt16)axis_id, 1, phy_logic);
            }
            else
            {
                res = AMONetLib.AMONet._mnet_m4_set_inp(m_ring_id, m_device_ip, (UInt16)axis_id, 0, 0);
            }

            if (res < 0)
            {
                m_last_error = this.m_name + "設定 INP 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the logic first and the stop mode second, both with the same message, so the text
        /// does not say which argument was bad. The library call takes logic before the stop
        /// setting, the reverse of this method's parameter order. For example, SlowDown with
        /// ActiveLow sends 1 then 1, and Immediately with ActiveLow sends 1 then 0.
        /// </summary>
        public virtual bool SetAlarmMode(int axis_id, mjStopMode stop_mode, mjSignalActiveLogic active_logic)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            UInt16 phy_logic;
            switch (active_logic)
            {
                case mjSignalActiveLogic.ActiveHigh:
                    phy_logic = 0;
                    break;
                case mjSignalActiveLogic.ActiveLow:
                    phy_logic = 1;
                    break;
                default:
                    m_last_error = this.m_name + "設定 Alarm Mode 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }

            UInt16 stop_config;
            switch (stop_mode)
            {
                case mjStopMode.Immediately:
                    stop_config = 0;
                    break;
                case mjStopMode.SlowDown:
                    stop_config = 1;
                    break;
                default:
                    m_last_error = this.m_name + "設定 Alarm Mode 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }
            res = AMONetLib.AMONet._mnet_m4_set_alm(m_ring_id, m_device_ip, (UInt16)axis_id, phy_logic, stop_config);

            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Alarm Mode 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Home modes map out of order: TwiceORG sends 1, OnlyEL sends 6 and SingleORG sends 0. ORG
        /// logic maps ActiveHigh to 0 and ActiveLow to 1, and the last three arguments of the
        /// library call are always 0. For example, OnlyEL with ActiveLow sends 6 and 1.
        /// </summary>
        public virtual bool SetHomeMode(int axis_id, mjHomeMode home_mode, mjSignalActiveLogic signal_logic)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            UInt16 home_sig_sel;
            switch (home_mode)
            {
                case mjHomeMode.TwiceORG:
                    home_sig_sel = 1;
                    break;
                case mjHomeMode.OnlyEL:
                    home_sig_sel = 6;
                    break;
                case mjHomeMode.SingleORG:
                    home_sig_sel = 0;
                    break;
                default:
                    m_last_error = this.m_name + "設定 Home Mode 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }

            UInt16 org_logic;
            switch (signal_logic)
            {
                case mjSignalActiveLogic.ActiveHigh:
                    org_logic = 0;
                    break;
                case mjSignalActiveLogic.ActiveLow:
                    org_logic = 1;
                    break;
                default:
                    m_last_error = this.m_name + "設定 Home Mode 異常!";
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
            }

            res = AMONetLib.AMONet._mnet_m4_set_home_config(m_ring_id, m_device_ip, (UInt16)axis_id, home_sig_sel, org_logic, 0, 0, 0);

            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Home Mode 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the direction without any online check or enum check. The value reaches hardware
        /// only when HomeMove casts it to Byte.
        /// </summary>
        public virtual bool SetHomeDirection(int axis_id, mjHomeDirection home_direction)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }
            m_home_direction[axis_id] = home_direction;
            return true;
        }

        /// <summary>
        /// Sends the double unchanged. This method does no range check of its own, so any rejection
        /// comes back as a negative library result.
        /// </summary>
        public virtual bool SetMoveRatio(int axis_id, double move_ratio)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_set_move_ratio(m_ring_id, m_device_ip, (UInt16)axis_id, move_ratio);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定 Move Ratio 異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes 1 to switch the servo on and 0 to switch it off. The two branches differ only in
        /// that value and in the error message, so the message shows which direction was requested.
        /// </summary>
        public override bool ServoOn(int axis_id, bool on)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            if (on)
            {
                res = AMONetLib.AMONet._mnet_m4_set_svon(m_ring_id, m_device_ip, (UInt16)axis_id, 1);
                if (res < 0)
                {
                    m_last_error = this.m_name + "Servo On 異常! error code: " + res.ToString();
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
                }
            }
            else
            {
                res =AMONetLib.AMONet._mnet_m4_set_svon(m_ring_id, m_device_ip, (UInt16)axis_id, 0);
                if (res < 0)
                {
                    m_last_error = this.m_name + "Servo Off 異常! error code: " + res.ToString();
                    m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Loads this axis's m_axis_home_speed entry with the same four-value speed call the T_
        /// moves use. It then starts the home move in the direction stored by SetHomeDirection. A
        /// speed failure returns before the start call, so no home move is issued after a failed
        /// speed setup.
        /// </summary>
        public override bool HomeMove(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            mjMotionSpeedParam speed_param = m_axis_home_speed[axis_id];
            res = AMONetLib.AMONet._mnet_m4_set_tmove_speed(m_ring_id, m_device_ip, (UInt16)axis_id,
                 speed_param.StartVel, speed_param.MaxVel, speed_param.AccTime, speed_param.DecTime);
            if (res < 0)
            {
                m_last_error = this.m_name + "復歸速度設定異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            res = AMONetLib.AMONet._mnet_m4_start_home_move(m_ring_id, m_device_ip, (UInt16)axis_id, (Byte)m_home_direction[axis_id]);
            if (res < 0)
            {
                m_last_error = this.m_name + "復歸移動異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets this axis's m_axis_move_speed entry with the four-value speed call, then starts a
        /// relative move by distance. A speed failure returns before any motion is started. The S_
        /// moves differ only in a speed call that also takes AccRange and DecRange.
        /// </summary>
        public override bool T_MoveRelative(int axis_id, int distance)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            mjMotionSpeedParam speed_param = m_axis_move_speed[axis_id];
            res = AMONetLib.AMONet._mnet_m4_set_tmove_speed(m_ring_id, m_device_ip, (UInt16)axis_id,
                 speed_param.StartVel, speed_param.MaxVel, speed_param.AccTime, speed_param.DecTime);
            if (res < 0)
            {
                m_last_error = this.m_name + "移動速度設定異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            res = AMONetLib.AMONet._mnet_m4_start_r_move(m_ring_id, m_device_ip, (UInt16)axis_id, distance);
            if (res < 0)
            {
                m_last_error = this.m_name + "相對移動異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same speed step as T_MoveRelative, followed by an absolute move to position
        /// instead of a relative move.
        /// </summary>
        public override bool T_MoveAbsolute(int axis_id, int position)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            mjMotionSpeedParam speed_param = m_axis_move_speed[axis_id];
            res = AMONetLib.AMONet._mnet_m4_set_tmove_speed(m_ring_id, m_device_ip, (UInt16)axis_id,
                 speed_param.StartVel, speed_param.MaxVel, speed_param.AccTime, speed_param.DecTime);
            if (res < 0)
            {
                m_last_error = this.m_name + "移動速度設定異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            res = AMONetLib.AMONet._mnet_m4_start_a_move(m_ring_id, m_device_ip, (UInt16)axis_id, position);
            if (res < 0)
            {
                m_last_error = this.m_name + "絕對移動異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends all six speed values, including AccRange and DecRange, then makes the same
        /// relative start call as T_MoveRelative. The two methods differ only in the speed profile
        /// set beforehand.
        /// </summary>
        public override bool S_MoveRelative(int axis_id, int distance)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            mjMotionSpeedParam speed_param = m_axis_move_speed[axis_id];
            res = AMONetLib.AMONet._mnet_m4_set_smove_speed(m_ring_id, m_device_ip, (UInt16)axis_id,
                 speed_param.StartVel, speed_param.MaxVel, speed_param.AccTime, speed_param.DecTime,
                 speed_param.AccRange, speed_param.DecRange);
            if (res < 0)
            {
                m_last_error = this.m_name + "移動速度設定異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            res = AMONetLib.AMONet._mnet_m4_start_r_move(m_ring_id, m_device_ip, (UInt16)axis_id, distance);
            if (res < 0)
            {
                m_last_error = this.m_name + "相對移動異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pairs the six-value speed call with the absolute start call used by T_MoveAbsolute.
        /// </summary>
        public override bool S_MoveAbsolute(int axis_id, int position)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            mjMotionSpeedParam speed_param = m_axis_move_speed[axis_id];
            res = AMONetLib.AMONet._mnet_m4_set_smove_speed(m_ring_id, m_device_ip, (UInt16)axis_id,
                 speed_param.StartVel, speed_param.MaxVel, speed_param.AccTime, speed_param.DecTime,
                 speed_param.AccRange, speed_param.DecRange);
            if (res < 0)
            {
                m_last_error = this.m_name + "移動速度設定異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            res = AMONetLib.AMONet._mnet_m4_start_a_move(m_ring_id, m_device_ip, (UInt16)axis_id, position);
            if (res < 0)
            {
                m_last_error = this.m_name + "絕對移動異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes no distance or position. After setting the move speed, it calls the velocity move
        /// with direction 1; DecelerateStop and EmergencyStop are the stop calls this class offers.
        /// </summary>
        public override bool T_MoveForward(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            mjMotionSpeedParam speed_param = m_axis_move_speed[axis_id];
            res = AMONetLib.AMONet._mnet_m4_set_tmove_speed(m_ring_id, m_device_ip, (UInt16)axis_id,
                 speed_param.StartVel, speed_param.MaxVel, speed_param.AccTime, speed_param.DecTime);
            if (res < 0)
            {
                m_last_error = this.m_name + "移動速度設定異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            res = AMONetLib.AMONet._mnet_m4_v_move(m_ring_id, m_device_ip, (UInt16)axis_id, 1);
            if (res < 0)
            {
                m_last_error = this.m_name + "等速正轉異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Identical to T_MoveForward except for direction 0 and its error text.
        /// </summary>
        public override bool T_MoveBackward(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            mjMotionSpeedParam speed_param = m_axis_move_speed[axis_id];
            res = AMONetLib.AMONet._mnet_m4_set_tmove_speed(m_ring_id, m_device_ip, (UInt16)axis_id,
                 speed_param.StartVel, speed_param.MaxVel, speed_param.AccTime, speed_param.DecTime);
            if (res < 0)
            {
                m_last_error = this.m_name + "移動速度設定異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            res =AMONetLib.AMONet._mnet_m4_v_move(m_ring_id, m_device_ip, (UInt16)axis_id, 0);
            if (res < 0)
            {
                m_last_error = this.m_name + "等速逆轉異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// There is no S-profile velocity move. Every call fails, online or offline, without
        /// checking the axis, and writes the message to the log; S_MoveBackward behaves the same
        /// way.
        /// </summary>
        public override bool S_MoveForward(int axis_id)
        {
            m_last_error = this.m_name + "無此運動模式!";
            m_log_file.WriteLog(this.m_name + " - " + m_last_error);
            return false;
        }

        public override bool S_MoveBackward(int axis_id)
        {
            m_last_error = this.m_name + "無此運動模式!";
            m_log_file.WriteLog(this.m_name + " - " + m_last_error);
            return false;
        }

        /// <summary>
        /// Makes one library call with no speed setup. Offline it reports success without stopping
        /// anything.
        /// </summary>
        public override bool DecelerateStop(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_sd_stop(m_ring_id, m_device_ip, (UInt16)axis_id);
            if (res < 0)
            {
                m_last_error = this.m_name + "減速停止失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses a different library stop call from DecelerateStop. Both check the axis first, so an
        /// out-of-range axis fails even offline without issuing any stop.
        /// </summary>
        public override bool EmergencyStop(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_emg_stop(m_ring_id, m_device_ip, (UInt16)axis_id);
            if (res < 0)
            {
                m_last_error = this.m_name + "緊急停止失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes 1 to the alarm-reset setting and leaves it there. StopReset writes 0, so a caller
        /// that needs the setting cleared again calls StopReset after Reset.
        /// </summary>
        public override bool Reset(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_set_ralm(m_ring_id, m_device_ip, (UInt16)axis_id, 1);
            if (res < 0)
            {
                m_last_error = this.m_name + "警報重置失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Not an override, so it is reachable only through this type.
        /// </summary>
        public virtual bool StopReset(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_set_ralm(m_ring_id, m_device_ip, (UInt16)axis_id, 0);
            if (res < 0)
            {
                m_last_error = this.m_name + "停止警報重置失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a status of 0 means done; any nonzero status returns false. Offline it always
        /// reports done, so a polling loop ends at once. An out-of-range axis also returns false,
        /// which a polling loop cannot tell apart from an axis still moving.
        /// </summary>
        public override bool IsMotionDone(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            UInt16 status = 0;
            // A failed query is not taken as done.
            Int32 res = AMONetLib.AMONet._mnet_m4_motion_done(m_ring_id, m_device_ip, (UInt16)axis_id, ref status);
            if (res < 0)
            {
                m_last_error = this.m_name + "取得運動狀態失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            if (status==0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the four settings in device-wide fields and sends nothing; axis_id is only
        /// range-checked. It works offline too. It must run before SetComparePosition,
        /// SetCompareTable or SetCompareAuto, which otherwise send the enums' zero values cast to
        /// UInt16.
        /// </summary>
        public bool SetCompareSetting(int axis_id, mjCompareSource compare_source, mjPulseMode pulse_mode,
            mjPulseLogic pulse_logic, mjPulseWidth pulse_width)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }
            m_compare_source = compare_source;
            m_pulse_mode = pulse_mode;
            m_pulse_logic = pulse_logic;
            m_pulse_width = pulse_width;

            return true;
        }

        /// <summary>
        /// Makes three calls in a fixed order for the axis: comparator source and method, then the
        /// stored pulse mode, logic and width, then the single compare position. A failure at any
        /// step returns at once and leaves the earlier steps applied.
        /// </summary>
        public bool SetComparePosition(int axis_id, mjCompareMethod compare_method, double compare_position)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator(m_ring_id, m_device_ip, (UInt16)axis_id, 
                (UInt16)m_compare_source, (UInt16)compare_method);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator_pulse(m_ring_id, m_device_ip, (UInt16)axis_id,
                (UInt16)m_pulse_mode, (UInt16)m_pulse_logic, (UInt16)m_pulse_width);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator_data(m_ring_id, m_device_ip,(UInt16)axis_id,
                compare_position);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the same first two steps as SetComparePosition, then sends a table of positions
        /// instead of one. For example, a 1500-entry table sends its first 1000 entries. Online, a
        /// null table passes the first two steps and then throws NullReferenceException at
        /// compare_table.Length.
        /// </summary>
        public bool SetCompareTable(int axis_id, mjCompareMethod compare_method, double[] compare_table)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator(m_ring_id, m_device_ip, (UInt16)axis_id,
                (UInt16)m_compare_source, (UInt16)compare_method);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator_pulse(m_ring_id, m_device_ip, (UInt16)axis_id,
                (UInt16)m_pulse_mode, (UInt16)m_pulse_logic, (UInt16)m_pulse_width);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            //Fix table 為 1000，Advantech 1240 現在只有這個
            // A shorter table sends only its own positions.
            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator_table(m_ring_id, m_device_ip, (UInt16)axis_id,
                compare_table, Math.Min(compare_table.Length, 1000));
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the same first two steps, then passes start, end and interval unchanged as
        /// integers. SetComparePosition, by contrast, takes a double position.
        /// </summary>
        public bool SetCompareAuto(int axis_id, mjCompareMethod compare_method, Int32 start_position, Int32 end_position,
            Int32 interval)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator(m_ring_id, m_device_ip, (UInt16)axis_id,
                (UInt16)m_compare_source, (UInt16)compare_method);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator_pulse(m_ring_id, m_device_ip, (UInt16)axis_id,
                (UInt16)m_pulse_mode, (UInt16)m_pulse_logic, (UInt16)m_pulse_width);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator_auto(m_ring_id, m_device_ip, (UInt16)axis_id,
                start_position, end_position, interval);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends method code 0 with the stored source and nothing else. Pulse settings and
        /// positions are not sent here; the next SetComparePosition, SetCompareTable or
        /// SetCompareAuto sends them again.
        /// </summary>
        public bool SetCompareDisable(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }
            if (!m_online) return true;

            Int32 res;

            res = AMONetLib.AMONet._mnet_m4_set_trigger_comparator(m_ring_id, m_device_ip, (UInt16)axis_id,
               (UInt16)m_compare_source, 0);
            if (res < 0)
            {
                m_last_error = this.m_name + "設定觸發失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the command counter, then the position counter, then the error counter, stopping
        /// at the first failure. After a later failure, the earlier counters stay reset.
        /// </summary>
        public override bool ResetPosition(int axis_id)
        {
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            Int32 res;

            res = AMONetLib.AMONet._mnet_m4_reset_command(m_ring_id, m_device_ip, (UInt16)axis_id);
            if (res < 0)
            {
                m_last_error = this.m_name + "重置命令異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            res = AMONetLib.AMONet._mnet_m4_reset_position(m_ring_id, m_device_ip, (UInt16)axis_id);
            if (res < 0)
            {
                m_last_error = this.m_name + "重置位置異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }

            res = AMONetLib.AMONet._mnet_m4_reset_error_counter(m_ring_id, m_device_ip, (UInt16)axis_id);
            if (res < 0)
            {
                m_last_error = this.m_name + "重置錯誤計數異常! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// pos is set to 0 first because an out parameter must be assigned on every return path.
        /// Both the out-of-range case and the offline case return 0.
        /// </summary>
        public override bool GetPosition(int axis_id, out int pos)
        {
            pos = 0;
            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online)
            {
                pos = 0;
                return true;
            }

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_get_position(m_ring_id, m_device_ip, (UInt16)axis_id, ref pos);
            if (res < 0)
            {
                m_last_error = this.m_name + "取得位置失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors GetPosition for the command counter, with the same zero result for an
        /// out-of-range axis and for offline use.
        /// </summary>
        public override bool GetCommand(int axis_id, out int cmd)
        {
            cmd = 0;

            if (axis_id < 0 || axis_id >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online)
            {
                cmd = 0;
                return true;
            }

            Int32 res;
            res = AMONetLib.AMONet._mnet_m4_get_command(m_ring_id, m_device_ip, (UInt16)axis_id, ref cmd);
            if (res < 0)
            {
                m_last_error = this.m_name + "取得命令失敗! error code: " + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks axis.DeviceAxisID, reads one status word for it and sets eight flags from single
        /// bits: 1 ready, 2 alarm, 4 positive limit, 8 negative limit, 16 origin, 64 emergency,
        /// 8192 in position and 16384 enabled. Other bits are ignored. For example, status 8209
        /// (8192 + 16 + 1) sets IsReady, InOrigin and InPosition and clears the other five.
        /// Offline, the axis flags are left unchanged.
        /// </summary>
        public override bool RefreshAxisStatus(mjMotionAxis axis)
        {
            if (axis.DeviceAxisID < 0 || axis.DeviceAxisID >= m_max_axis_num)
            {
                m_last_error = "軸ID超出範圍!";
                return false;
            }

            if (!m_online) return true;

            UInt32 status = 0;
            Int32 res = AMONetLib.AMONet._mnet_m4_get_io_status(m_ring_id, m_device_ip, (UInt16)axis.DeviceAxisID, ref status);
            if (res < 0)
            {
                m_last_error = this.m_name + "取得軸狀態失敗!" + res.ToString();
                m_log_file.WriteLog(this.m_name + " - " + m_last_error);
                return false;
            }
            axis.IsReady = (status & 1u) != 0;
            axis.IsAlarm = (status & 2u) != 0;
            axis.InPostiveLimit = (status & 4u) != 0;
            axis.InNegtiveLimit = (status & 8u) != 0;
            axis.InOrigin = (status & 16u) != 0;
            axis.IsEmergency = (status & 64u) != 0;
            axis.InPosition = (status & 8192u) != 0;
            axis.IsEnabled = (status & 16384u) != 0;
            return true;
        }
        /// <summary>
        /// Reports success without reading anything, matching the empty I/O overrides near the top
        /// of the class.
        /// </summary>
        public override bool RefreshInputStatus()
        {
            return true;
        }
        #endregion C_Public_function
    }
    #endregion F_Advantech_Motion_Library_PCI1240
}
