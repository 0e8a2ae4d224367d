// Stand-in for Advantech's AMONet driver (AMONetLib.AMONet): there is no PCI-1202U master card
// here, so this keeps the card, its rings 0 and 1, the AMAX-1240 motion modules and the AMAX-175x
// I/O modules in memory. Every call returns 0 on success and a negative code on a refusal.
using System;
using System.Collections.Generic;

namespace AMONetLib
{
    public static class AMONet
    {
        public const short ERR_CARD_NOT_OPENED = -1;
        public const short ERR_INVALID_RING = -2;
        public const short ERR_RING_NOT_STARTED = -3;
        public const short ERR_MODULE_NOT_INITIALED = -4;
        public const short ERR_INVALID_AXIS = -5;
        public const short ERR_INVALID_PARAMETER = -6;

        private class Axis
        {
            public int Command;
            public int ErrorCounter;
            public double MoveRatio = 1.0;
            public bool ServoOn;
            public bool Emergency;
            public bool SoftLimitEnabled;
            public int PositiveLimit;
            public int NegativeLimit;
            public int StartVel;
            public int MaxVel;
            // A constant-speed move: its start time, start command and direction (+1 or -1).
            public DateTime VMoveStart;
            public int VMoveFrom;
            public int VMoveDir;
            public Dictionary<string, object> Settings = new Dictionary<string, object>();

            public void Update()
            {
                if (VMoveDir != 0)
                {
                    // In this stub a constant-speed move runs at MaxVel pulses per second from its
                    // first instant, with no ramp from StartVel and no stop at any limit. For
                    // example, MaxVel 2000 gives Command = VMoveFrom + 3000 after 1.5 s, and
                    // MaxVel 0 still moves 1 pulse per second. A real axis accelerates to its
                    // speed.
                    Command = VMoveFrom + VMoveDir * (int)(Math.Max(MaxVel, 1) * (DateTime.Now - VMoveStart).TotalSeconds);
                }
            }

            /// <summary>
            /// Feedback here is only the command scaled by MoveRatio, so it never lags the command,
            /// and the stored feedback_src is never used. A real axis reads it from its feedback
            /// source.
            /// </summary>
            public int Feedback { get { return (int)Math.Round(Command * MoveRatio); } }
        }

        private static readonly object s_locker = new object();
        private static bool s_card_opened;
        // 0: stopped, 1: configured, 2: reset, 3: started.
        private static readonly int[] s_ring_state = new int[2];
        private static readonly Dictionary<int, Axis[]> s_motion_modules = new Dictionary<int, Axis[]>();
        private static readonly Dictionary<int, byte> s_ports = new Dictionary<int, byte>();

        private static short CheckRing(ushort ring_no)
        {
            if (!s_card_opened) return ERR_CARD_NOT_OPENED;
            if (ring_no > 1) return ERR_INVALID_RING;
            if (s_ring_state[ring_no] != 3) return ERR_RING_NOT_STARTED;
            return 0;
        }

        /// <summary>
        /// Runs action on the axis of an initialised motion module, or returns the refusal code.
        /// </summary>
        private static short OnAxis(ushort ring_no, ushort device_ip, ushort axis_no, Action<Axis> action)
        {
            lock (s_locker)
            {
                short res = CheckRing(ring_no);
                if (res != 0) return res;
                Axis[] axes;
                if (!s_motion_modules.TryGetValue(ring_no * 256 + device_ip, out axes)) return ERR_MODULE_NOT_INITIALED;
                if (axis_no > 3) return ERR_INVALID_AXIS;
                axes[axis_no].Update();
                action(axes[axis_no]);
                return 0;
            }
        }

        private static short Store(ushort ring_no, ushort device_ip, ushort axis_no, string name, object value)
        {
            return OnAxis(ring_no, device_ip, axis_no, a => a.Settings[name] = value);
        }

        #region card and rings
        /// <summary>
        /// Opens the master card and returns the number of cards found.
        /// </summary>
        public static short _mnet_initial()
        {
            lock (s_locker) { s_card_opened = true; }
            // Always reports one card without looking for hardware, where the real driver counts
            // the cards it finds.
            return 1;
        }

        public static short _mnet_close()
        {
            lock (s_locker) { s_card_opened = false; }
            return 0;
        }

        /// <summary>
        /// A ring is configured, reset and started in that order.
        /// </summary>
        private static short StepRing(ushort ring_no, int needed_state, int new_state)
        {
            lock (s_locker)
            {
                if (!s_card_opened) return ERR_CARD_NOT_OPENED;
                if (ring_no > 1) return ERR_INVALID_RING;
                if (s_ring_state[ring_no] < needed_state) return ERR_RING_NOT_STARTED;
                s_ring_state[ring_no] = new_state;
                return 0;
            }
        }

        /// <summary>
        /// The config argument is ignored here; only the order of the ring states is kept.
        /// </summary>
        public static short _mnet_set_ring_config(ushort ring_no, ushort config) => StepRing(ring_no, 0, 1);
        public static short _mnet_reset_ring(ushort ring_no) => StepRing(ring_no, 1, 2);
        public static short _mnet_start_ring(ushort ring_no) => StepRing(ring_no, 2, 3);

        public static short _mnet_stop_ring(ushort ring_no)
        {
            lock (s_locker)
            {
                if (ring_no > 1) return ERR_INVALID_RING;
                s_ring_state[ring_no] = 0;
                return 0;
            }
        }
        #endregion

        #region I/O modules
        /// <summary>
        /// Reads the byte of one port of the I/O module at (ring, ip).
        /// </summary>
        public static short _mnet_io_input(ushort ring_no, ushort device_ip, byte port_no)
        {
            lock (s_locker)
            {
                short res = CheckRing(ring_no);
                if (res != 0) return res;
                byte value;
                s_ports.TryGetValue((ring_no * 256 + device_ip) * 256 + port_no, out value);
                return value;
            }
        }

        public static short _mnet_io_output(ushort ring_no, ushort device_ip, byte port_no, byte value)
        {
            lock (s_locker)
            {
                short res = CheckRing(ring_no);
                if (res != 0) return res;
                s_ports[(ring_no * 256 + device_ip) * 256 + port_no] = value;
                return 0;
            }
        }
        #endregion

        #region AMAX-1240 motion modules
        /// <summary>
        /// Brings up the motion module at (ring, ip) with its four axes reset.
        /// </summary>
        public static short _mnet_m4_initial(ushort ring_no, ushort device_ip)
        {
            lock (s_locker)
            {
                short res = CheckRing(ring_no);
                if (res != 0) return res;
                s_motion_modules[ring_no * 256 + device_ip] = new[] { new Axis(), new Axis(), new Axis(), new Axis() };
                return 0;
            }
        }

        public static short _mnet_m4_set_feedback_src(ushort ring_no, ushort device_ip, ushort axis_no, ushort src) => Store(ring_no, device_ip, axis_no, "feedback_src", src);
        public static short _mnet_m4_set_pls_iptmode(ushort ring_no, ushort device_ip, ushort axis_no, ushort mode, ushort inverse) => Store(ring_no, device_ip, axis_no, "pls_iptmode", new[] { mode, inverse });
        public static short _mnet_m4_set_pls_outmode(ushort ring_no, ushort device_ip, ushort axis_no, ushort mode) => Store(ring_no, device_ip, axis_no, "pls_outmode", mode);
        public static short _mnet_m4_set_el(ushort ring_no, ushort device_ip, ushort axis_no, ushort mode) => Store(ring_no, device_ip, axis_no, "el", mode);
        public static short _mnet_m4_set_inp(ushort ring_no, ushort device_ip, ushort axis_no, ushort enable, ushort logic) => Store(ring_no, device_ip, axis_no, "inp", new[] { enable, logic });
        public static short _mnet_m4_set_alm(ushort ring_no, ushort device_ip, ushort axis_no, ushort logic, ushort mode) => Store(ring_no, device_ip, axis_no, "alm", new[] { logic, mode });
        public static short _mnet_m4_set_home_config(ushort ring_no, ushort device_ip, ushort axis_no, ushort mode, ushort org_logic, ushort ez_logic, ushort ez_count, ushort erc_out) => Store(ring_no, device_ip, axis_no, "home_config", new[] { mode, org_logic, ez_logic, ez_count, erc_out });
        public static short _mnet_m4_set_move_ratio(ushort ring_no, ushort device_ip, ushort axis_no, double ratio) => OnAxis(ring_no, device_ip, axis_no, a => a.MoveRatio = ratio);
        public static short _mnet_m4_set_svon(ushort ring_no, ushort device_ip, ushort axis_no, ushort on) => OnAxis(ring_no, device_ip, axis_no, a => a.ServoOn = on != 0);
        public static short _mnet_m4_set_ralm(ushort ring_no, ushort device_ip, ushort axis_no, ushort on) => OnAxis(ring_no, device_ip, axis_no, a => { if (on != 0) a.Emergency = false; });

        /// <summary>
        /// The action argument is ignored, and an enabled soft limit only sets bits 4 and 8 of the
        /// I/O status. The axis is never stopped there, as a real controller would stop it.
        /// </summary>
        public static short _mnet_m4_enable_soft_limit(ushort ring_no, ushort device_ip, ushort axis_no, byte action) => OnAxis(ring_no, device_ip, axis_no, a => a.SoftLimitEnabled = true);
        public static short _mnet_m4_disable_soft_limit(ushort ring_no, ushort device_ip, ushort axis_no) => OnAxis(ring_no, device_ip, axis_no, a => a.SoftLimitEnabled = false);
        public static short _mnet_m4_set_soft_limit(ushort ring_no, ushort device_ip, ushort axis_no, int positive_limit, int negative_limit) => OnAxis(ring_no, device_ip, axis_no, a => { a.PositiveLimit = positive_limit; a.NegativeLimit = negative_limit; });

        /// <summary>
        /// acc_time and dec_time, and in the S-curve call the two ranges, are ignored here; only
        /// the two velocities are kept.
        /// </summary>
        public static short _mnet_m4_set_tmove_speed(ushort ring_no, ushort device_ip, ushort axis_no, int start_vel, int max_vel, double acc_time, double dec_time) => OnAxis(ring_no, device_ip, axis_no, a => { a.StartVel = start_vel; a.MaxVel = max_vel; });
        public static short _mnet_m4_set_smove_speed(ushort ring_no, ushort device_ip, ushort axis_no, int start_vel, int max_vel, double acc_time, double dec_time, int s_acc_range, int s_dec_range) => OnAxis(ring_no, device_ip, axis_no, a => { a.StartVel = start_vel; a.MaxVel = max_vel; });

        /// <summary>
        /// Point-to-point moves arrive at once.
        /// </summary>
        public static short _mnet_m4_start_r_move(ushort ring_no, ushort device_ip, ushort axis_no, int distance) => OnAxis(ring_no, device_ip, axis_no, a => { a.VMoveDir = 0; a.Command += distance; });
        public static short _mnet_m4_start_a_move(ushort ring_no, ushort device_ip, ushort axis_no, int position) => OnAxis(ring_no, device_ip, axis_no, a => { a.VMoveDir = 0; a.Command = position; });
        /// <summary>
        /// Homing here sets the command to zero at once and ignores direction and the home
        /// configuration. A real home move searches for the origin sensor.
        /// </summary>
        public static short _mnet_m4_start_home_move(ushort ring_no, ushort device_ip, ushort axis_no, byte direction) => OnAxis(ring_no, device_ip, axis_no, a => { a.VMoveDir = 0; a.Command = 0; a.ErrorCounter = 0; });

        /// <summary>
        /// Runs at the max velocity last set until a stop; direction 1 is forward.
        /// </summary>
        public static short _mnet_m4_v_move(ushort ring_no, ushort device_ip, ushort axis_no, byte direction) => OnAxis(ring_no, device_ip, axis_no, a => { a.VMoveFrom = a.Command; a.VMoveStart = DateTime.Now; a.VMoveDir = direction == 1 ? 1 : -1; });
        public static short _mnet_m4_sd_stop(ushort ring_no, ushort device_ip, ushort axis_no) => OnAxis(ring_no, device_ip, axis_no, a => a.VMoveDir = 0);
        public static short _mnet_m4_emg_stop(ushort ring_no, ushort device_ip, ushort axis_no) => OnAxis(ring_no, device_ip, axis_no, a => { a.VMoveDir = 0; a.Emergency = true; });

        public static short _mnet_m4_motion_done(ushort ring_no, ushort device_ip, ushort axis_no, ref ushort status)
        {
            ushort value = 0;
            short res = OnAxis(ring_no, device_ip, axis_no, a => value = (ushort)(a.VMoveDir != 0 ? 1 : 0));
            status = value;
            return res;
        }

        public static short _mnet_m4_reset_command(ushort ring_no, ushort device_ip, ushort axis_no) => OnAxis(ring_no, device_ip, axis_no, a => { a.VMoveFrom = 0; a.VMoveStart = DateTime.Now; a.Command = 0; });
        public static short _mnet_m4_reset_position(ushort ring_no, ushort device_ip, ushort axis_no) => OnAxis(ring_no, device_ip, axis_no, a => { a.VMoveFrom = 0; a.VMoveStart = DateTime.Now; a.Command = 0; });
        public static short _mnet_m4_reset_error_counter(ushort ring_no, ushort device_ip, ushort axis_no) => OnAxis(ring_no, device_ip, axis_no, a => a.ErrorCounter = 0);

        public static short _mnet_m4_get_command(ushort ring_no, ushort device_ip, ushort axis_no, ref int command)
        {
            int value = 0;
            short res = OnAxis(ring_no, device_ip, axis_no, a => value = a.Command);
            command = value;
            return res;
        }

        public static short _mnet_m4_get_position(ushort ring_no, ushort device_ip, ushort axis_no, ref int position)
        {
            int value = 0;
            short res = OnAxis(ring_no, device_ip, axis_no, a => value = a.Feedback);
            position = value;
            return res;
        }

        /// <summary>
        /// 1 ready, 2 alarm, 4/8 at the positive/negative soft limit when enabled, 16 origin, 64
        /// emergency, 8192 in position, 16384 servo on.
        /// </summary>
        public static short _mnet_m4_get_io_status(ushort ring_no, ushort device_ip, ushort axis_no, ref uint status)
        {
            uint value = 0;
            short res = OnAxis(ring_no, device_ip, axis_no, a =>
            {
                // In this stub the ready bit is always set and the alarm bit 2 never is, whatever
                // the axis does.
                value = 1u;
                if (a.SoftLimitEnabled && a.Command >= a.PositiveLimit) value |= 4u;
                if (a.SoftLimitEnabled && a.Command <= a.NegativeLimit) value |= 8u;
                if (a.Command == 0) value |= 16u;
                if (a.Emergency) value |= 64u;
                if (a.VMoveDir == 0) value |= 8192u;
                if (a.ServoOn) value |= 16384u;
            });
            status = value;
            return res;
        }

        public static short _mnet_m4_set_trigger_comparator(ushort ring_no, ushort device_ip, ushort axis_no, ushort source, ushort method) => Store(ring_no, device_ip, axis_no, "comparator", new[] { source, method });
        public static short _mnet_m4_set_trigger_comparator_pulse(ushort ring_no, ushort device_ip, ushort axis_no, ushort mode, ushort logic, ushort width) => Store(ring_no, device_ip, axis_no, "comparator_pulse", new[] { mode, logic, width });
        public static short _mnet_m4_set_trigger_comparator_data(ushort ring_no, ushort device_ip, ushort axis_no, double data) => Store(ring_no, device_ip, axis_no, "comparator_data", data);
        public static short _mnet_m4_set_trigger_comparator_auto(ushort ring_no, ushort device_ip, ushort axis_no, int start, int end, int interval) => Store(ring_no, device_ip, axis_no, "comparator_auto", new[] { start, end, interval });

        /// <summary>
        /// Takes the first count entries of the table; a count past its end is refused, where the
        /// driver would read past the array.
        /// </summary>
        public static short _mnet_m4_set_trigger_comparator_table(ushort ring_no, ushort device_ip, ushort axis_no, double[] table, int count)
        {
            if (count < 0 || count > table.Length) return ERR_INVALID_PARAMETER;
            double[] stored = new double[count];
            Array.Copy(table, stored, stored.Length);
            return Store(ring_no, device_ip, axis_no, "comparator_table", stored);
        }
        #endregion
    }
}
