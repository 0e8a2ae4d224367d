/*
 * Turns scan settings in millimetres into standby, end and trigger positions for one axis, then
 * arms the motion card's position-compare output and drives the scan. The setters store values;
 * once a trigger mode has been chosen by SetTriggerPositionMM, SetTriggerTableMM or
 * SetTriggerIntervalMM, each setter reruns CalcScanPos so the derived positions and pulse counts
 * stay current. A typical order is Initial, the setters, StandbyMove, ScanMove, then StopTrigger.
 * Trigger arming and compare setup only work with an AMAX1240 device, and offline axes skip
 * hardware steps and report success.
 */
using System;

namespace mjAutomationTools
{
    public class mjScanAxis : mjMotionAxis
    {
        /// <summary>
        /// Unknown until a trigger setter runs; every move and StartTrigger refuses to run while it
        /// is Unknown, and StartTrigger resets it to Unknown on any failure.
        /// </summary>
        protected mjTriggerMode m_trigger_mode;

        protected mjScanDirection m_scan_dir; //掃描方向
        /// <summary>來回掃描之間距離(mm)</summary>
        protected double m_scan_standby_distance;

        protected double m_scan_done_distance; //結束掃描後多走的距離(Acc)
        protected double m_start_trigger_pos; //開始Trigger的位置(mm)

        protected double m_scan_length; //掃描長度(mm)

        /// <summary>指定要trigger的距離表(mm)</summary>
        protected double[] m_trigger_table;

        protected double m_scan_standby_pos; //開始掃描位置
        protected double m_scan_end_pos; //結束掃描之位置

        /// <summary>
        /// Pulse counts are millimetres times m_cmd_ppm, truncated toward zero by the int cast,
        /// e.g. 12.3456 mm at 1000 gives 12345.
        /// </summary>
        protected int m_start_trigger_pulse;
        /// <summary>
        /// Only written in AutoTrigger mode; the other modes leave the previous value.
        /// </summary>
        protected int m_end_trigger_pulse; //返回的trigger
        protected int m_trigger_pulse_interval; //每隔多少距離產生一個Tigger


        public mjScanAxis(bool online, int axis_id, mjMotionControlDevice control_device, int device_axis_id) :
            base(online, axis_id, control_device, device_axis_id)
        {
            m_trigger_mode = mjTriggerMode.Unknown;
            m_scan_dir = mjScanDirection.ScanPostive;
            m_scan_standby_distance = 0.0;
            m_scan_done_distance = 0.0;

            m_scan_length = 0.0;
            m_start_trigger_pos = 0.0;

            m_trigger_table = null;

            m_scan_standby_pos = 0.0;
            m_scan_end_pos = 0.0;
        }

        ~mjScanAxis()
        {
        }


        /// <summary>
        /// Example, positive direction, start 100, standby 10, length 50, done 5, m_cmd_ppm 1000:
        /// standby 90, end 155, start pulse 100000, end pulse 150000. Negative direction gives
        /// standby 110, end 45, end pulse 50000.
        /// </summary>
        protected bool CalcScanPos()
        {
            // Offline the derived positions are not recalculated, so StandbyMove and ScanMove use
            // whatever values they last held.
            if (!m_online)
            {
                return true;
            }
            m_start_trigger_pulse = (int) (m_start_trigger_pos * m_cmd_ppm);
            if (m_scan_dir == mjScanDirection.ScanPostive)
            {
                m_scan_standby_pos = m_start_trigger_pos - m_scan_standby_distance;
                m_scan_end_pos = m_start_trigger_pos + m_scan_length + m_scan_done_distance;

                if (m_trigger_mode == mjTriggerMode.AutoTrigger)
                {
                    // The trigger range ends at start plus length; the extra done distance is
                    // travel past the last trigger.
                    m_end_trigger_pulse = (int) ((m_start_trigger_pos + m_scan_length) * m_cmd_ppm);
                }
            }
            else if (m_scan_dir == mjScanDirection.ScanNegtive)
            {
                m_scan_standby_pos = m_start_trigger_pos + m_scan_standby_distance;
                m_scan_end_pos = m_start_trigger_pos - m_scan_length - m_scan_done_distance;

                if (m_trigger_mode == mjTriggerMode.AutoTrigger)
                {
                    m_end_trigger_pulse = (int) ((m_start_trigger_pos - m_scan_length) * m_cmd_ppm);
                }
            }

            return true;
        }


        //軸卡初始化
        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            ///=== 父母Class初始化
            if (!base.Initial(section_data))
            {
                return false;
            }

            // Returning here skips the device checks and the reading of ScanStandbyDistance and
            // ScanDoneDistance, so offline these stay at their constructor or setter values.
            if (!m_online)
            {
                return true;
            }

            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (m_control_device.DeviceType != mjMotionDeviceType.AMAX1240)
            {
                m_last_error = "運動控制裝置設定錯誤";
                return false;
            }

            //讀取掃描設定檔
            m_scan_standby_distance = section_data["ScanStandbyDistance"].ValueDouble;
            m_scan_done_distance = section_data["ScanDoneDistance"].ValueDouble;

            // The cast relies on the AMAX1240 type check above; the compare output counts feedback
            // pulses and emits 20 us pulses with NormalOFF logic.
            mjAdvantechAMAX1240 device = (mjAdvantechAMAX1240) m_control_device;
            if (!device.SetCompareSetting(
                    m_device_axis_id, //輪入共通運動卡:軸1サード/2,運動卡2用的軸3~6
                    mjCompareSource.FeedbackCounter, //比較暫存器的來源
                    mjPulseMode.PulseOutput, //輸出脈波訊號模式
                    mjPulseLogic.NormalOFF, //脈波訊號邏輯高低
                    mjPulseWidth.us_20 //脈波輸出寬度
                )
                )
            {
                m_last_error = device.LastError;
                return false;
            }


            return true;
        }


        //設定掃描方向
        public bool SetScanDirection(mjScanDirection scan_dir)
        {
            // Direction also picks the compare method in StartTrigger, so it must be set before
            // arming.
            m_scan_dir = scan_dir;

            //尚未設定過TriggerMode則先回傳成功
            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                return true;
            }

            return CalcScanPos();
        }


        //設定掃描之間站立位置距離(mm)
        public bool SetScanStandbyDistanceMM(double dist)
        {
            m_scan_standby_distance = dist;
            //尚未設定過TriggerMode則先回傳成功
            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                return true;
            }

            return CalcScanPos();
        }


        //設定掃描結束後多走位置距離(mm)
        public bool SetScanDoneDistanceMM(double dist)
        {
            m_scan_done_distance = dist;
            //尚未設定過TriggerMode則先回傳成功
            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                return true;
            }

            return CalcScanPos();
        }


        //設定掃描長度(mm)
        public bool SetScanLengthMM(double scan_length)
        {
            m_scan_length = scan_length;
            //尚未設定過TriggerMode則先回傳成功
            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                return true;
            }

            return CalcScanPos();
        }


        //設定掃描起始位置/長度(mm)
        public bool SetScanTripMM(double start_pos, double end_pos)
        {
            m_start_trigger_pos = start_pos;
            // Only the distance is kept; the direction still comes from m_scan_dir. E.g. start
            // 100, end 40 gives length 60, and with a positive direction the end position becomes
            // 160 plus the done distance.
            m_scan_length = Math.Abs(start_pos - end_pos);

            //尚未設定過TriggerMode則先回傳成功
            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                return true;
            }

            return CalcScanPos();
        }


        //設定Trigger觸發點(mm)
        public bool SetTriggerPositionMM(double trigger_pos)
        {
            m_trigger_mode = mjTriggerMode.SingleTrigger;

            m_start_trigger_pos = trigger_pos;

            return CalcScanPos();
        }


        //設定trigger點的陣列
        public bool SetTriggerTableMM(double[] trigger_table)
        {
            // A null array throws here; an empty one returns false and leaves the trigger mode
            // unchanged.
            int cnt = trigger_table.Length;
            if (cnt == 0)
            {
                return false;
            }

            m_trigger_mode = mjTriggerMode.TableTrigger;

            // The first entry serves as the start trigger position, so standby and end positions
            // are measured from it.
            m_start_trigger_pos = trigger_table[0]; //設定起始位置

            // Copied so later changes to the caller's array do not alter the stored table.
            m_trigger_table = new double[cnt];
            for (int i = 0; i < cnt; i++)
            {
                m_trigger_table[i] = trigger_table[i];
            }

            return CalcScanPos();
        }


        //設定起始Trigger訊號位置與Trigger訊號間距(mm)
        public bool SetTriggerIntervalMM(double start_pos, double trigger_interval)
        {
            m_trigger_mode = mjTriggerMode.AutoTrigger;
            
            m_start_trigger_pos = start_pos;
            // Calculated even offline, unlike the start and end pulses in CalcScanPos.
            m_trigger_pulse_interval = (int) (trigger_interval * m_cmd_ppm);

            return CalcScanPos();
        }


        //移動到掃描開始等待位置
        //   執行後需自行檢查是否完成移動也，請見DeviceReady Function
        public bool StandbyMove()
        {
            // Without a trigger mode the standby position has never been calculated.
            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                m_last_error = "Trigger Mode 未設定";
                return false;
            }

            // Returns once the move is issued; completion must be checked separately, per the
            // DeviceReady note above.
            return T_MoveAbsoluteMM(m_scan_standby_pos);
        }


        //移動到掃描結束位置
        public bool ScanPositionMove()
        {
            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                m_last_error = "Trigger Mode 未設定";
                return false;
            }

            // Moves to the end position without arming triggers, unlike ScanMove.
            return T_MoveAbsoluteMM(m_scan_end_pos);
        }


        //開始掃描
        //   開始掃描後需自行檢查掃描是否完成，請見DeviceReady Function
        public bool ScanMove()
        {
            // Triggers are armed before motion starts so no compare point is passed unarmed; if
            // arming fails the axis does not move.
            if (!StartTrigger())
            {
                return false;
            }

            //開始移動
            return T_MoveAbsoluteMM(m_scan_end_pos);
        }


        //開始Trigger產生
        //  mjAdvantechAMAX1240實作
        public bool StartTrigger()
        {
            if (!m_online)
            {
                return true;
            }

            if (m_trigger_mode == mjTriggerMode.Unknown)
            {
                m_last_error = "Trigger Mode 未設定";
                return false;
            }

            if (m_control_device == null)
            {
                // Clearing the mode forces a trigger setter to be called again before any further
                // scan move.
                m_trigger_mode = mjTriggerMode.Unknown;
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (m_control_device.DeviceType != mjMotionDeviceType.AMAX1240)
            {
                m_trigger_mode = mjTriggerMode.Unknown;
                m_last_error = "運動控制裝置設定錯誤";
                return false;
            }

            mjAdvantechAMAX1240 device = (mjAdvantechAMAX1240) m_control_device;

            // Positive scans compare only while counting up and negative scans only while counting
            // down.
            mjCompareMethod cmp_method = mjCompareMethod.NoCompare;
            if (m_scan_dir == mjScanDirection.ScanPostive)
            {
                cmp_method = mjCompareMethod.CounterPosDir;
            }
            else
            {
                cmp_method = mjCompareMethod.CounterNegDir;
            }


            if (m_trigger_mode == mjTriggerMode.SingleTrigger)
            {
                if (!device.SetComparePosition(
                        m_device_axis_id, //輪入共通運動卡:軸1サード/2,運動卡2用的軸3~6
                        cmp_method, //比較方法設定
                        m_start_trigger_pulse)
                )
                {
                    m_trigger_mode = mjTriggerMode.Unknown;
                    m_last_error = device.LastError;
                    return false;
                }
            }
            else if (m_trigger_mode == mjTriggerMode.TableTrigger)
            {
                // Converted to pulses at arming time with the current m_cmd_ppm and passed as
                // doubles, not truncated like the single and auto pulse values.
                double[] trigger_table = new double[m_trigger_table.Length];
                for (int i = 0; i < trigger_table.Length; i++)
                {
                    trigger_table[i] = m_trigger_table[i] * m_cmd_ppm;
                }

                if (!device.SetCompareTable(
                        m_device_axis_id, //輪入共通運動卡:軸1サード/2,運動卡2用的軸3~6
                        cmp_method, //比較方法設定
                        trigger_table)
                )
                {
                    m_trigger_mode = mjTriggerMode.Unknown;
                    m_last_error = device.LastError;
                    return false;
                }
            }
            else if (m_trigger_mode == mjTriggerMode.AutoTrigger)
            {
                // Uses the start and end pulses from CalcScanPos and the interval from
                // SetTriggerIntervalMM, so these must have been calculated beforehand.
                if (!device.SetCompareAuto(
                        m_device_axis_id, //輪入共通運動卡:軸1サード/2,運動卡2用的軸3~6
                        cmp_method, //比較方法設定
                        m_start_trigger_pulse,
                        m_end_trigger_pulse,
                        m_trigger_pulse_interval)
                )
                {
                    m_trigger_mode = mjTriggerMode.Unknown;
                    m_last_error = device.LastError;
                    return false;
                }
            }

            return true;
        }


        //停止Trigger產生
        //  mjAdvantechAMAX1240實作
        public bool StopTrigger()
        {
            if (!m_online)
            {
                return true;
            }

            // Here a missing device leaves the trigger mode as it was, while a wrong device type
            // below clears it.
            if (m_control_device == null)
            {
                m_last_error = "運動控制裝置未設定";
                return false;
            }

            if (m_control_device.DeviceType != mjMotionDeviceType.AMAX1240)
            {
                m_trigger_mode = mjTriggerMode.Unknown;
                m_last_error = "運動控制裝置設定錯誤";
                return false;
            }

            mjAdvantechAMAX1240 device = (mjAdvantechAMAX1240) m_control_device;

            // Disables compare output for this axis only; the stored trigger settings stay, so
            // StartTrigger can arm them again.
            if (!device.SetCompareDisable(
                    m_device_axis_id //輪入共通運動卡:軸1サード/2,運動卡2用的軸3~6
                )
            )
            {
                m_last_error = device.LastError;
                return false;
            }

            return true;
        }
    }
}
