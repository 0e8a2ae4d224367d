/*
 * Moves the machine's motion axes in millimetres and in pulses and checks the counters, status
 * flags, soft limits, stops, homing and reset that follow. The unit checks rest on the axis
 * settings: 2000 command pulses per millimetre, and a feedback counter that reads 2.5 pulses for
 * each command pulse. The last test builds axes alone. It shows that Initial needs a valid speed
 * setup and that an offline axis accepts moves without changing its position.
 */
using Xunit;

namespace mjAutomationTools.Tests
{
    public class AxisTests
    {
        [Fact]
        public void AMoveOfNMillimetres_ReadsBackNMillimetresThroughTheCard()
        {
            using (var machine = TestMachine.Start())
            {
                mjMotionAxis x = machine.MotionAxes[0];
                // A CommandPPM of 2000 turns each millimetre into 2000 command pulses; the home
                // speed's MaxVelMM is 10.
                Assert.Equal(2000, x.CommandPPM);
                Assert.Equal(10, x.HomeSpeed.MaxVelMM, 6);
                // S2 is a speed named in the axis section's list, and SetMoveSpeed picks it by
                // that name.
                Assert.True(x.SetMoveSpeed("S2"), x.LastError);
                Assert.Equal("S2", x.MoveSpeed.Name);

                // 12.5 mm is 25000 command pulses, read back as 12.5 through the same ratio.
                Assert.True(x.T_MoveAbsoluteMM(12.5), x.LastError);
                Assert.Equal(12.5, Settings.Position(x), 6);
                Assert.True(x.GetCommandMM(out double cmd));
                Assert.Equal(12.5, cmd, 6);
                // The relative move of -2.5 mm leaves the axis at 10 mm. It counts as at 10 within
                // 0.001, over 9 within 0.5 and under 11 within 0.5, but not as under 10 within
                // 0.5.
                Assert.True(x.S_MoveRelativeMM(-2.5));
                Assert.True(x.IsPositionAt(10.0, 0.001));
                Assert.True(x.IsPositionOver(9.0, 0.5));
                Assert.True(x.IsPositionUnder(11.0, 0.5));
                Assert.False(x.IsPositionUnder(10.0, 0.5));

                // 1000 pulses more puts the command at 20000 + 1000 = 21000, which the feedback
                // counter reads as 21000 × 2.5 = 52500.
                Assert.True(x.T_MoveRelativePulse(1000));
                Assert.True(x.GetPositionPulse(out int pulse));
                Assert.Equal(52500, pulse);
                // An absolute move to 3000 pulses is 3000 / 2000 = 1.5 mm.
                Assert.True(x.S_MoveAbsolutePulse(3000));
                Assert.Equal(1.5, Settings.Position(x), 6);
                Assert.True(x.IsMotionDone);
            }
        }

        [Fact]
        public void JogStopsHomeAndReset_ShowInTheAxisStatus()
        {
            using (var machine = TestMachine.Start())
            {
                mjMotionAxis x = machine.MotionAxes[0];
                // T_MoveForward starts a jog, and WaitFor lets it run past 0.1 mm. After
                // DecelerateStop, two reads in a row give the same position.
                Assert.True(x.T_MoveForward(), x.LastError);
                Assert.True(Settings.WaitFor(() => Settings.Position(x) > 0.1));
                Assert.False(x.IsMotionDone);
                Assert.True(x.DecelerateStop());
                Assert.True(x.IsMotionDone);
                double stopped = Settings.Position(x);
                Assert.Equal(stopped, Settings.Position(x));

                Assert.True(x.T_MoveBackward());
                // IsEmergency is read only after RefreshAxisStatus; the axis stays enabled through
                // the emergency stop, and Reset clears the flag.
                Assert.True(x.EmergencyStop());
                Assert.True(x.RefreshAxisStatus());
                Assert.True(x.IsEmergency);
                Assert.True(x.IsEnabled);
                Assert.True(x.Reset());
                Assert.True(x.RefreshAxisStatus());
                Assert.False(x.IsEmergency);

                // S_MoveForward is refused on this axis, and the test expects the motion-mode
                // message in LastError.
                Assert.False(x.S_MoveForward());
                Assert.Contains("無此運動模式", x.LastError);

                // Homing sets the position to 0, and after a refresh both InOrigin and InPosition
                // are set.
                Assert.True(x.HomeMove());
                Assert.Equal(0, Settings.Position(x));
                Assert.True(x.RefreshAxisStatus());
                Assert.True(x.InOrigin);
                Assert.True(x.InPosition);

                Assert.True(x.T_MoveAbsoluteMM(3));
                // ResetPosition zeroes the position in place, here from 3 mm.
                Assert.True(x.ResetPosition());
                Assert.Equal(0, Settings.Position(x));
                // ServoOn(false) clears IsEnabled once the status is refreshed.
                Assert.True(x.ServoOn(false));
                Assert.True(x.RefreshAxisStatus());
                Assert.False(x.IsEnabled);
            }
        }

        [Fact]
        public void SoftLimits_ShowInTheStatusOfTheAxisThatEnablesThem()
        {
            using (var machine = TestMachine.Start())
            {
                // Axis 1 is the one whose section enables soft limits: a move of a million pulses
                // either way reaches the positive limit, then the negative one, and only the
                // latest limit stays set.
                mjMotionAxis scan = machine.MotionAxes[1];
                Assert.True(scan.T_MoveAbsolutePulse(1000000));
                Assert.True(scan.RefreshAxisStatus());
                Assert.True(scan.InPostiveLimit);
                Assert.True(scan.T_MoveAbsolutePulse(-1000000));
                Assert.True(scan.RefreshAxisStatus());
                Assert.True(scan.InNegtiveLimit);
                Assert.False(scan.InPostiveLimit);
            }
        }

        [Fact]
        public void Initial_FailsWithoutAValidSpeedAndOfflineAxesSkipTheCard()
        {
            var device = new mjAdvantechAMAX1240(true);
            // The BadAxis section gives no usable speed, so Initial fails with the speed message
            // the test expects.
            var bad = new mjMotionAxis(true, 5, device, 0);
            Assert.False(bad.Initial(Settings.Section("BadAxis")));
            Assert.Equal("Bad速度設定異常!", bad.LastError);

            var online = new mjMotionAxis(true, 0, device, 0);
            // With HomeSpeed removed from MotionAxis0, leaving only the speed list, the online
            // axis fails Initial.
            Assert.False(online.Initial(Settings.Section("MotionAxis0", "HomeSpeed = 1, 10, 0.1, 0.1, 0, 0\nMoveSpeedList = S1, S2", "MoveSpeedList = S1, S2")));

            // Offline, the full section passes, and a 50 mm move is accepted while the position
            // stays 0; SimulationMotionDoneStatus sets what IsMotionDone reports.
            var offline = new mjMotionAxis(false, 0, device, 0);
            Assert.True(offline.Initial(Settings.Section("MotionAxis0")));
            Assert.True(offline.T_MoveAbsoluteMM(50));
            Assert.Equal(0, Settings.Position(offline));
            offline.SimulationMotionDoneStatus(false);
            Assert.False(offline.IsMotionDone);
        }
    }
}
