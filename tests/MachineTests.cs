/*
 * Checks that a machine subclass builds its motion devices, IO devices, axes and cameras from one
 * settings file and comes up idle. It also checks that Initial fails with a specific LastError
 * when a device or axis type is unknown, when a count asks for more sections than the file has, or
 * when the file is absent. Each failing case writes a copy of the settings file with one line
 * replaced, so the shared machine.ini under data is left as it is.
 */
using System.IO;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class MachineTests
    {
        [Fact]
        public void Initial_BuildsEveryDeviceKindFromOneFileAndReachesIdle()
        {
            using (var machine = TestMachine.Start())
            {
                Assert.Equal("TestMachine", machine.Name);
                Assert.True(machine.Online);
                Assert.Equal(mjMotionExecuteState.Idle, machine.State);
                Assert.IsType<mjAdvantechAMAX1240>(machine.MotionDevices[0]);
                Assert.IsType<mjAdvantechAMAX1756>(machine.IODevices[2]);
                Assert.IsType<mjScanAxis>(machine.MotionAxes[1]);
                // Axis IDs follow the order of the axis sections, 0 then 1.
                Assert.Equal(new[] { 0, 1 }, new[] { machine.MotionAxes[0].AxisID, machine.MotionAxes[1].AxisID });
                Assert.Equal(2, machine.MotionAxes[0].SpeedTemplate.Count);
                Assert.IsType<mjMono16KCamera>(machine.Cameras[0]);
                Assert.IsType<mjColor4KCamera>(machine.Cameras[1]);
                // FPS is polled with WaitFor for up to two seconds instead of being read once.
                Assert.True(Settings.WaitFor(() => machine.FPS > 0));
            }
        }

        /// <summary>
        /// The section argument only labels the assertion, and the replaced line picks the case.
        /// The last case raises AxisCount from 2 to 3 with only two axes described, and it expects
        /// the same message as an unknown axis type.
        /// </summary>
        [Theory]
        [InlineData("MotionDevice0", "DeviceType = AMAX1240", "DeviceType = AMAX9999", "initial motion devices fail!")]
        [InlineData("IODevice0", "DeviceType = AMAX1752", "DeviceType = PCI1750", "initial io devices fail!")]
        [InlineData("MotionAxis1", "AxisType = Scan", "AxisType = Rotary", "initial motion axes fail!")]
        [InlineData("CaptureDevice1", "DeviceType = GrabLinkFull\nDeviceID = 1", "DeviceType = Grabber\nDeviceID = 1", "initial capture system fail!")]
        [InlineData("Info", "AxisCount = 2", "AxisCount = 3", "initial motion axes fail!")]
        public void Initial_FailsWithLastErrorOnAnUnknownDeviceTypeOrMissingSection(string section, string old_line, string new_line, string error)
        {
            var machine = new TestMachine();
            // Variant first asserts that old_line is in the file, so an out-of-date InlineData
            // fails there and does not pass for the wrong reason.
            Assert.False(machine.Initial(Settings.Variant(old_line, new_line)), section);
            Assert.Equal(error, machine.LastError);
            // A failed Initial must not leave the machine in Idle.
            Assert.NotEqual(mjMotionExecuteState.Idle, machine.State);
        }

        [Fact]
        public void Initial_FailsWithLastErrorWhenTheFileIsMissing()
        {
            var machine = new TestMachine();
            // The file is looked for in the temp folder under a name that is not expected to exist
            // there.
            Assert.False(machine.Initial(Path.Combine(Path.GetTempPath(), "no_such_machine.ini")));
            Assert.Equal("lose machine setup file!", machine.LastError);
        }
    }
}
