/*
 * Exercises the scan axis of the started test machine. Once a length and a trigger mode are set,
 * standby, scan and scan-position moves must land on fixed positions, for both scan directions and
 * for the interval, table and trip trigger settings. Without any trigger mode, every move is
 * refused and the axis does not leave 0.
 */
using Xunit;

namespace mjAutomationTools.Tests
{
    public class ScanAxisTests
    {
        [Fact]
        public void StandbyAndScanMoves_ReachThePositionsTheSettingsGive()
        {
            using (var machine = TestMachine.Start())
            {
                var scan = (mjScanAxis)machine.MotionAxes[1];
                Assert.True(scan.SetScanLengthMM(100));
                // Setting the trigger interval is what sets a trigger mode. With length 100,
                // standby lands at 5 and the scan at 112.
                Assert.True(scan.SetTriggerIntervalMM(10, 0.5));
                Assert.True(scan.StandbyMove(), scan.LastError);
                Assert.Equal(5, Settings.Position(scan), 6);
                Assert.True(scan.ScanMove(), scan.LastError);
                Assert.Equal(112, Settings.Position(scan), 6);
                Assert.True(scan.StopTrigger());

                // In the negative direction with the same settings, standby lands at 15 and the
                // scan-position move at -92.
                Assert.True(scan.SetScanDirection(mjScanDirection.ScanNegtive));
                Assert.True(scan.StandbyMove());
                Assert.Equal(15, Settings.Position(scan), 6);
                Assert.True(scan.ScanPositionMove());
                Assert.Equal(-92, Settings.Position(scan), 6);

                Assert.True(scan.SetTriggerTableMM(new[] { 20.0, 25.0, 30.0 }));
                Assert.True(scan.SetScanDoneDistanceMM(1));
                Assert.True(scan.SetScanStandbyDistanceMM(3));
                Assert.True(scan.ScanMove(), scan.LastError);
                // With the table starting at 20, a length of 100 and a done distance of 1, the
                // scan is expected to end at 20 - 100 - 1 = -81.
                Assert.Equal(20 - 100 - 1, Settings.Position(scan), 6);
                Assert.True(scan.SetScanTripMM(40, 10));
                Assert.True(scan.SetTriggerPositionMM(40));
                Assert.True(scan.StandbyMove());
                // With trigger position 40 and standby distance 3, standby lands at 43.
                Assert.Equal(43, Settings.Position(scan), 6);
                Assert.True(scan.StartTrigger());
            }
        }

        [Fact]
        public void WithoutATriggerMode_TheScanAxisRefusesToMove()
        {
            using (var machine = TestMachine.Start())
            {
                var scan = (mjScanAxis)machine.MotionAxes[1];
                Assert.True(scan.SetScanLengthMM(100));
                Assert.False(scan.StandbyMove());
                // This is the message expected when no trigger mode is set.
                Assert.Equal("Trigger Mode 未設定", scan.LastError);
                Assert.False(scan.ScanMove());
                Assert.False(scan.ScanPositionMove());
                // An empty trigger table is rejected and sets no mode, so standby still fails and
                // the axis stays at 0.
                Assert.False(scan.SetTriggerTableMM(new double[0]));
                Assert.False(scan.StandbyMove());
                Assert.Equal(0, Settings.Position(scan));
            }
        }
    }
}
