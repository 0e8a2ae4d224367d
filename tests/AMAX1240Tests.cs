/*
 * Checks the four-axis motion module driver against settings sections. Each axis takes speeds,
 * relative and home moves and every compare mode, and an axis index past the last one is refused.
 * The move ratio scales the feedback counter, and each malformed key stops Initial with a message
 * naming it. A module address changed after Initial is refused by the driver, unless the device
 * was built offline. Each test builds its own device from the shared settings, so no state passes
 * between tests.
 */
using AMONetLib;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class AMAX1240Tests
    {
        [Fact]
        public void ASectionWithAllPerAxisKeys_ConfiguresFourAxes()
        {
            // Passing true sends calls to the AMONet driver; the offline case in the last test
            // passes false.
            var device = new mjAdvantechAMAX1240(true);
            // The section is read with its DeviceIP line edited from 1 to 9, and the DeviceIP
            // check below shows that Initial took the edited value; LastError becomes the
            // assertion message if Initial fails.
            Assert.True(device.Initial(Settings.Section("MotionDevice0", "DeviceIP = 1", "DeviceIP = 9")), device.LastError);
            Assert.Equal("AMAX1240", device.Name);
            Assert.Equal(9, device.DeviceIP);
            for (int axis = 0; axis < 4; axis++)
            {
                Assert.True(device.SetMoveSpeed(axis, new mjMotionSpeedParam("S", 1, 100, 0.1, 0.1, 0, 0, 1)));
                Assert.True(device.SetHomeSpeed(axis, new mjMotionSpeedParam("H", 1, 10, 0.1, 0.1, 0, 0, 1)));
                // Each axis moves a different distance, 100, 200, 300 and 400 pulses, so a counter
                // read from the wrong axis would not match.
                Assert.True(device.T_MoveRelative(axis, 100 * (axis + 1)), device.LastError);
                Assert.True(device.GetCommand(axis, out int moved));
                Assert.Equal(100 * (axis + 1), moved);
                // Homing is expected to bring the command counter back to 0 from wherever the
                // relative move left it.
                Assert.True(device.HomeMove(axis), device.LastError);
                Assert.True(device.GetCommand(axis, out int cmd));
                Assert.Equal(0, cmd);
                // The compare source, a single point, a two-entry table and an automatic run are
                // set in turn on the same axis, then compare is disabled and the axis reset before
                // the next one.
                Assert.True(device.SetCompareSetting(axis, mjCompareSource.CommandCounter, mjPulseMode.PulseOutput, mjPulseLogic.NormalOFF, mjPulseWidth.us_10));
                Assert.True(device.SetComparePosition(axis, mjCompareMethod.CounterPosDir, 50));
                Assert.True(device.SetCompareTable(axis, mjCompareMethod.CounterNegDir, new[] { 1.0, 2.0 }));
                Assert.True(device.SetCompareAuto(axis, mjCompareMethod.CounterDirectionless, 0, 100, 10));
                Assert.True(device.SetCompareDisable(axis));
                Assert.True(device.StopReset(axis));
            }
            // Index 4 is one past the last of the four axes, so the move fails and LastError holds
            // the range message.
            Assert.False(device.T_MoveRelative(4, 1));
            Assert.Equal("軸ID超出範圍!", device.LastError);
        }

        [Fact]
        public void TheMoveRatio_ScalesTheFeedbackCounter()
        {
            var device = new mjAdvantechAMAX1240(true);
            Assert.True(device.Initial(Settings.Section("MotionDevice0")), device.LastError);
            Assert.True(device.SetMoveSpeed(0, new mjMotionSpeedParam("S", 1, 100, 0.1, 0.1, 0, 0, 1)));
            // The first MoveRatio entry is 2.5, as the first malformed row below shows, so an
            // absolute move to 400 pulses reads back 400 × 2.5 = 1000 on the feedback counter.
            Assert.True(device.T_MoveAbsolute(0, 400));
            Assert.True(device.GetPosition(0, out int pos));
            Assert.Equal(1000, pos);
        }

        [Theory]
        [InlineData("MoveRatio = 2.5, 1, 1, 1", "MoveRatio = 2.5, 1, 1", "AMAX1240 : MoveRatio 設定錯誤!")]
        [InlineData("InputInverse = false, false, false, false", "InputInverse = false, no, false, false", "AMAX1240 : InputInverse 設定錯誤!")]
        [InlineData("HomeMode = 0, 0, 2, 1", "HomeMode = 0, 0, 2, x", "AMAX1240 : HomeMode 設定錯誤!")]
        [InlineData("RingID = 0\nDeviceIP = 1", "RingID = 2\nDeviceIP = 1", "AMAX1240 RingID 設定錯誤!")]
        [InlineData("DeviceIP = 1", "DeviceIP = 65", "AMAX1240 DeviceIP 設定錯誤!")]
        [InlineData("OutputMode = 4, 4, 4, 4", "OutputMode = 4, 9, 4, 4", "AMAX1240設定 Pulse Output Mode 異常!")]
        public void AMalformedKey_FailsInitialWithItsNameInLastError(string old_line, string new_line, string error)
        {
            // Each row swaps one valid line for a broken one: three MoveRatio values for four
            // axes, a non-boolean InputInverse entry, a non-numeric HomeMode, RingID 2, DeviceIP
            // 65 or OutputMode 9. Initial must fail with exactly the row's message.
            var device = new mjAdvantechAMAX1240(true);
            Assert.False(device.Initial(Settings.Section("MotionDevice0", old_line, new_line)));
            Assert.Equal(error, device.LastError);
        }

        [Fact]
        public void AModuleThatWasNotInitialised_IsRefusedByTheDriver()
        {
            var device = new mjAdvantechAMAX1240(true);
            Assert.True(device.Initial(Settings.Section("MotionDevice0")));
            // Changing DeviceIP after Initial points the device at an address the driver never set
            // up, so ServoOn and IsMotionDone fail and LastError ends with
            // ERR_MODULE_NOT_INITIALED.
            device.DeviceIP = 33;
            Assert.False(device.ServoOn(0, true));
            Assert.Equal("AMAX1240Servo On 異常! error code: " + AMONet.ERR_MODULE_NOT_INITIALED, device.LastError);
            Assert.False(device.IsMotionDone(0));
            Assert.Equal("AMAX1240取得運動狀態失敗! error code: " + AMONet.ERR_MODULE_NOT_INITIALED, device.LastError);

            // Built offline, the same address 33 passes Initial and ServoOn, and the position
            // reads as 0.
            var offline = new mjAdvantechAMAX1240(false);
            Assert.True(offline.Initial(Settings.Section("MotionDevice0", "DeviceIP = 1", "DeviceIP = 33")));
            Assert.True(offline.ServoOn(0, true));
            Assert.True(offline.GetPosition(0, out int pos));
            Assert.Equal(0, pos);
        }
    }
}
