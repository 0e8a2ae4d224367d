/*
 * A Windows Forms user control for operating one motion axis by hand: it shows the axis name,
 * command and feedback positions and nine status lamps, and offers servo on/off, alarm reset,
 * homing, speed-profile editing, absolute and relative moves, a repeated A-to-B loop and two kinds
 * of stop. MotionAxis is expected to be set before InitialComponent, which disables the whole
 * control when the axis is null and otherwise fills the speed list, which in turn pushes the first
 * profile to the axis. RefreshComponent only reads the axis and updates the display. Homing blocks
 * the UI thread and polls through MotionCheck, while the A-B loop is a step machine advanced by
 * TimerLoopAB ticks that shares the m_loop_* fields with the start and stop handlers.
 */
using System;
using System.Windows.Forms;

namespace mjAutomationTools
{
    public partial class mjControlMotionAxis : UserControl
    {
        /// <summary>
        /// Axis that every handler acts on; it stays null after InitialData until MotionAxis is
        /// assigned.
        /// </summary>
        private mjMotionAxis m_axis;

        /// <summary>
        /// Chooses the default targets written into the move and loop boxes: small ones (1.00,
        /// 2.00) when true, larger ones (100.0, 10.00, 100.00) when false. It starts true.
        /// </summary>
        private bool m_low_trip;

        /// <summary>
        /// Raised by the stop button, StopLoopAB or the final loop cycle; the next timer tick that
        /// sees it stops the timer and restores the loop buttons.
        /// </summary>
        private bool m_loop_ab_stop;
        
        /// <summary>
        /// Loop end points in mm, parsed once when the loop starts, so editing the boxes during a
        /// run has no effect on it.
        /// </summary>
        private double m_loop_ab_a;

        private double m_loop_ab_b;

        /// <summary>
        /// Pause in ms after each move completes, measured from the tick that saw the motion done.
        /// </summary>
        private double m_loop_delay_ms;

        /// <summary>
        /// Current state (0 to 5) of the step machine in TimerLoopAB_Tick.
        /// </summary>
        private int m_loop_ab_step;

        private int m_loop_ab_tar_times;

        private int m_loop_ab_times;

        /// <summary>
        /// DateTime ticks (100 ns units) marking the start of the current wait; read by
        /// ElapseLoopMS.
        /// </summary>
        private long m_loop_timer;
        
        public mjControlMotionAxis()
        {
            InitializeComponent();

            InitialData();
        }

        public mjMotionAxis MotionAxis
        {
            get
            {
                return m_axis;
            }
            set
            {
                m_axis = value;
            }
        }

        public bool LowTrip
        {
            get
            {
                return m_low_trip;
            }
            set
            {
                m_low_trip = value;
                // Setting the property overwrites all four target boxes at once, discarding any
                // values typed into them.
                if (m_low_trip)
                {
                    TBMoveAbs.Text = "1.00";
                    TBMoveRel.Text = "1.00";
                    TBLoopA.Text = "1.00";
                    TBLoopB.Text = "2.00";
                }
                else
                {
                    TBMoveAbs.Text = "100.0";
                    TBMoveRel.Text = "100.0";
                    TBLoopA.Text = "10.00";
                    TBLoopB.Text = "100.00";
                }
            }
        }

        private void InitialData()
        {
            m_axis = null;
            m_low_trip = true;
        }

        // 更新速度参数
        private bool SetMoveSpeed()
        {
            bool result = true ;
            double start_vel ;
            double max_vel ;
            double acc_time ;
            double dec_time ;
            double acc_range ;
            double dec_range;

            // The &= form still calls TryParse on every box after one has failed, and a failed box
            // leaves its variable at 0; any failure returns false before the axis is touched.
            result &= double.TryParse(TBSpeedStartV.Text, out start_vel);
            result &= double.TryParse(TBSpeedMaxV.Text, out max_vel);
            result &= double.TryParse(TBSpeedAccTime.Text, out acc_time);
            result &= double.TryParse(TBSpeedDccTime.Text, out dec_time);
            result &= double.TryParse(TBSpeedAccRange.Text, out acc_range);
            result &= double.TryParse(TBSpeedDccRange.Text, out dec_range);
            if (!result)
            {
                return false;
            }

            mjMotionSpeedParam param = new mjMotionSpeedParam();
            
            // CommandPPM is taken from the axis itself, and only the six mm and time values come
            // from the boxes; none of them is range-checked here.
            param.CommandPPM = m_axis.CommandPPM;
            param.StartVelMM = start_vel;
            param.MaxVelMM = max_vel;
            param.AccTime = acc_time;
            param.DecTime = dec_time;
            param.AccRangeMM = acc_range;
            param.DecRangeMM = dec_range;

            m_axis.SetMoveSpeed(param);

            return true;
        }

        private void StartLoopTimer()
        {
            m_loop_timer = DateTime.Now.Ticks;
        }

        private double ElapseLoopMS()
        {
            // Converts the tick difference to milliseconds, e.g. 5,000,000 ticks / 10,000 ticks
            // per ms = 500 ms.
            return ((DateTime.Now.Ticks - m_loop_timer) / (double)TimeSpan.TicksPerMillisecond);
        }

        /// <summary>
        /// Blocks the caller until the axis reports motion done (true) or until alarm, emergency or
        /// timeout occurs (false, with the cause written to LLErrorMessage), polling about every 50
        /// ms.
        /// </summary>
        private bool MotionCheck(mjMotionAxis motion_axis, int wait_time_ms)
        {
            long start_tick = DateTime.Now.Ticks;

            while (true)
            {
                // Pumping messages keeps the control painting and lets the stop buttons be clicked
                // while this loop holds the UI thread.
                Application.DoEvents();
                
                // Motion done is checked first, so a finished move returns true even if the alarm
                // flag is also set on that poll.
                if (motion_axis.IsMotionDone)
                {
                    return true;
                }

                if (motion_axis.IsAlarm)
                {
                    LLErrorMessage.Text = "Motion Alarm!";
                    break;
                }

                if (motion_axis.IsEmergency)
                {
                    LLErrorMessage.Text = "Motion Emg!";
                    break;
                }

                // Timeout is measured from entry, e.g. wait_time_ms 10000 allows roughly 200 polls
                // of 50 ms before failing.
                if (((DateTime.Now.Ticks - start_tick) / (double)TimeSpan.TicksPerMillisecond) > wait_time_ms)
                {
                    LLErrorMessage.Text = "Motion Timeout!";
                    break;
                }

                System.Threading.Thread.Sleep(50);
            }

            return false;
        }

        private void RunLock(bool is_lock)
        {
            // Only the function, move and loop panels are locked; panel6 with the decelerate and
            // emergency stop buttons stays usable during homing.
            PNLFunction.Enabled = !is_lock;
            PNLMove.Enabled = !is_lock;
            PNLLoop.Enabled = !is_lock;
        }

        public void InitialComponent()
        {
            if (m_axis == null)
            {
                this.Enabled = false;
                return;
            }

            LLAxisName.Text = m_axis.Name;

            CBSpeed.Items.Clear();
            foreach (mjMotionSpeedParam param in m_axis.MoveSpeedParams)
            {
                CBSpeed.Items.Add(param.Name);
            }
            // Assigning SelectedIndex raises CBSpeed_SelectedIndexChanged, which fills the speed
            // boxes and sends that profile to the axis. With no profiles, the boxes keep their
            // previous text and no speed is sent.
            if (CBSpeed.Items.Count > 0)
            {
                CBSpeed.SelectedIndex = 0;
            }

            // Writes the same defaults as the LowTrip setter, so the boxes match the flag even
            // when the setter was never called.
            if (m_low_trip)
            {
                TBMoveAbs.Text = "1.00";
                TBMoveRel.Text = "1.00";
                TBLoopA.Text = "1.00";
                TBLoopB.Text = "2.00";
            }
            else
            {
                TBMoveAbs.Text= "100.0";
                TBMoveRel.Text = "100.0";
                TBLoopA.Text = "10.00";
                TBLoopB.Text = "100.00";
            }
        }

        public void RefreshComponent()
        {
            if (m_axis == null)
            {
                return;
            }

            double command_mm;
            double position_mm;

            m_axis.GetCommandMM(out command_mm);
            m_axis.GetPositionMM(out position_mm);

            LLNowCmd.Text = command_mm.ToString("0.000");
            LLNowPos.Text = position_mm.ToString("0.000");
            // Index 1 selects the "on.png" image and index 0 the "off.png" image in ILSignal.
            LLServo.ImageIndex = m_axis.IsEnabled ? 1 : 0;
            LLReady.ImageIndex = m_axis.IsReady ? 1 : 0;
            LLOrg.ImageIndex = m_axis.InOrigin ? 1 : 0;
            LLPel.ImageIndex = m_axis.InPostiveLimit ? 1 : 0;
            LLNel.ImageIndex = m_axis.InNegtiveLimit ? 1 : 0;
            LLAlarm.ImageIndex = m_axis.IsAlarm ? 1 : 0;
            LLEmg.ImageIndex = m_axis.IsEmergency ? 1 : 0;
            LLInp.ImageIndex = m_axis.InPosition ? 1 : 0;
            LLMotionDone.ImageIndex = m_axis.IsMotionDone ? 1 : 0;
        }

        public void StopLoopAB()
        {
            // Takes effect at the next timer tick rather than at once, and it does not halt a move
            // that has already been commanded.
            m_loop_ab_stop = true;
        }

        private void BTNServoOn_Click(object sender, EventArgs e)
        {
            m_axis.ServoOn(true);
        }

        private void BTNServoOff_Click(object sender, EventArgs e)
        {
            m_axis.ServoOn(false);
        }

        private void BTNResetAlarm_Click(object sender, EventArgs e)
        {
            m_axis.Reset();
        }

        private void BTNHome_Click(object sender, EventArgs e)
        {
            LLErrorMessage.Text = "";

            RunLock(true);

            // The three homing moves run strictly in order, each awaited with MotionCheck. On any
            // failure the message is set (MotionCheck writes its own), the panels are unlocked,
            // and the remaining steps, including ResetPosition, are skipped.
            if (!m_axis.T_HomeBackMove())
            {
                LLErrorMessage.Text = "Home move back fail!";
                RunLock(false);
                return;
            }
            if (!MotionCheck(m_axis, m_axis.MoveTimeout))
            {
                RunLock(false);
                return;
            }
            if (!m_axis.T_HomePreMove())
            {
                LLErrorMessage.Text = "Home move forward fail!";
                RunLock(false);
                return;
            }
            if (!MotionCheck(m_axis, m_axis.MoveTimeout))
            {
                RunLock(false);
                return;
            }
            if (!m_axis.HomeMove() )
            {
                LLErrorMessage.Text = "Home move fail!";
                RunLock(false);
                return;
            }
            if (!MotionCheck(m_axis, m_axis.MoveTimeout))
            {
                RunLock(false);
                return;
            }
            // Wait Vibration
            long start_tick = DateTime.Now.Ticks;
            // Fixed 3000 ms pause, pumping messages every 50 ms, so that ResetPosition is called
            // only after the axis has settled.
            while (true)
            {
                Application.DoEvents();

                if (((DateTime.Now.Ticks - start_tick) / (double)TimeSpan.TicksPerMillisecond) > 3000.0)
                {
                    break;
                }

                System.Threading.Thread.Sleep(50);
            }
            m_axis.ResetPosition();

            RunLock(false);
        }

        private void CBSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index maps straight into MoveSpeedParams because InitialComponent added
            // the names in the same order.
            mjMotionSpeedParam param = m_axis.MoveSpeedParams[CBSpeed.SelectedIndex];

            TBSpeedStartV.Text = param.StartVelMM.ToString("0.00");
            TBSpeedMaxV.Text = param.MaxVelMM.ToString("0.00");
            TBSpeedAccTime.Text = param.AccTime.ToString("0.00");
            TBSpeedDccTime.Text = param.DecTime.ToString("0.00");
            TBSpeedAccRange.Text = param.AccRangeMM.ToString("0.00");
            TBSpeedDccRange.Text = param.DecRangeMM.ToString("0.00");

            // The return value is ignored here; the boxes were just formatted from a stored
            // profile.
            SetMoveSpeed();
        }

        /// <summary>
        /// The current speed boxes are applied before every manual move, and an unparsable speed
        /// stops it with a message. An unparsable target is ignored without a message.
        /// </summary>
        private void BTNMoveAbs_Click(object sender, EventArgs e)
        {
            if (!SetMoveSpeed())
            {
                LLErrorMessage.Text = "Move speed setting fail!";
                return;
            }

            double target_mm = 0.0;
            if (double.TryParse(TBMoveAbs.Text, out target_mm))
            {
                m_axis.T_MoveAbsoluteMM(target_mm);
            }
        }

        private void BTNMoveRel_Click(object sender, EventArgs e)
        {
            if (!SetMoveSpeed())
            {
                LLErrorMessage.Text = "Move speed setting fail!";
                return;
            }

            double target_mm = 0.0;
            if (double.TryParse(TBMoveRel.Text, out target_mm))
            {
                m_axis.T_MoveRelativeMM(target_mm);
            }
        }

        private void BTNLoopStart_Click(object sender, EventArgs e)
        {
            bool result = true;
            
            // The start button is disabled before anything else so that further clicks are
            // blocked; both buttons are put back if parsing fails.
            BTNLoopStart.Enabled = false;
            BTNLoopStop.Enabled = true;

            result &= double.TryParse(TBLoopA.Text, out m_loop_ab_a);
            result &= double.TryParse(TBLoopB.Text, out m_loop_ab_b);
            result &= double.TryParse(TBLoopSleep.Text, out m_loop_delay_ms);
            if (!result)
            {
                BTNLoopStart.Enabled = true;
                BTNLoopStop.Enabled = false;
                return;
            }
            // NUDLoopTimes allows 0 to 100000. A target of 0 still runs one full cycle, because
            // the count is checked only after it has been incremented.
            m_loop_ab_tar_times = (int)NUDLoopTimes.Value;
            // Its result is not checked, so if a speed box fails to parse, the loop runs at
            // whatever speed the axis already holds.
            SetMoveSpeed();
            LLLoopNowTimes.Text = "0";
            m_loop_ab_times = 0;
            m_loop_ab_step = 0;
            m_loop_ab_stop = false;
            TimerLoopAB.Start();
        }

        private void BTNLoopStop_Click(object sender, EventArgs e)
        {
            m_loop_ab_stop = true;
        }

        private void BTNDecStop_Click(object sender, EventArgs e)
        {
            m_axis.DecelerateStop();
        }

        private void BTNEmgStop_Click(object sender, EventArgs e)
        {
            m_axis.EmergencyStop();
        }

        private void TimerLoopAB_Tick(object sender, EventArgs e)
        {
            // Stop is checked before the step switch, so a stop ends the loop between steps
            // without undoing the last command.
            if (m_loop_ab_stop)
            {
                TimerLoopAB.Stop();

                BTNLoopStart.Enabled = true;
                BTNLoopStop.Enabled = false;
                return;
            }

            // One step per tick: 0 commands A, 1 waits for done, 2 waits the delay, 3 commands B,
            // 4 waits for done, 5 waits the delay and counts. For example, with a=10, b=100, delay
            // 500 and 10 times, the axis goes 10→100 ten times, pausing 500 ms at each end.
            switch (m_loop_ab_step)
            {
                case 0:
                    m_axis.T_MoveAbsoluteMM(m_loop_ab_a);
                    StartLoopTimer();
                    m_loop_ab_step++;
                    break;
                case 1:
                    if (m_axis.IsMotionDone)
                    {
                        StartLoopTimer();
                        m_loop_ab_step++;
                    }
                    else if (m_axis.IsAlarm)
                    {
                        // Returning without changing the step leaves the machine at step 1, so
                        // each later tick checks again; the loop resumes only if the motion later
                        // completes, or ends when it is stopped.
                        LLErrorMessage.Text = "Motion Alarm!";
                        return;
                    }
                    else if (m_axis.IsEmergency)
                    {
                        LLErrorMessage.Text = "Motion Emg!";
                        return;
                    }
                    else
                    {
                        // The timeout compares the time since the move command with the axis'
                        // MoveTimeout in ms.
                        if (ElapseLoopMS() > m_axis.MoveTimeout)
                        {
                            LLErrorMessage.Text = "Motion Timeout!";
                            return;
                        }
                    }
                    break;
                case 2:
                    // The delay is measured from the tick that saw the motion done, because
                    // StartLoopTimer was called again at that point.
                    if (ElapseLoopMS() >= m_loop_delay_ms)
                    {
                        m_loop_ab_step++;
                    }
                    break;
                case 3:
                    m_axis.T_MoveAbsoluteMM(m_loop_ab_b);
                    StartLoopTimer();
                    m_loop_ab_step++;
                    break;
                case 4:
                    if (m_axis.IsMotionDone)
                    {
                        StartLoopTimer();
                        m_loop_ab_step++;
                    }
                    else if (m_axis.IsAlarm)
                    {
                        LLErrorMessage.Text = "Motion Alarm!";
                        return;
                    }
                    else if (m_axis.IsEmergency)
                    {
                        LLErrorMessage.Text = "Motion Emg!";
                        return;
                    }
                    else
                    {
                        if (ElapseLoopMS() > m_axis.MoveTimeout)
                        {
                            LLErrorMessage.Text = "Motion Timeout!";
                            return;
                        }
                    }
                    break;
                case 5:
                    if (ElapseLoopMS() >= m_loop_delay_ms)
                    {
                        // A cycle is counted only after the move to B and its delay have both
                        // finished.
                        m_loop_ab_times++;
                        LLLoopNowTimes.Text = m_loop_ab_times.ToString();
                        if (m_loop_ab_times >= m_loop_ab_tar_times)
                        {
                            // Reaching the target only raises the stop flag; the next tick stops
                            // the timer and re-enables the start button.
                            m_loop_ab_stop = true;
                        }
                        else
                        {
                            m_loop_ab_step = 0;
                        }
                    }
                    break;
            }
        }
    }
}
