/*
 * Checks the machine's virtual IO device, which joins the pins of all IO devices into one list.
 * Pins get running numbers across devices, take names and normal levels from the pin sections, and
 * are the devices' own pin objects. It also checks that simulated input and motion-done states
 * take effect only on a machine started offline and are ignored online.
 */
using Xunit;

namespace mjAutomationTools.Tests
{
    public class VirtualIOTests
    {
        [Fact]
        public void PinsOfAllDevices_GetRunningNumbersAndTheNamesOfThePinSections()
        {
            using (var machine = TestMachine.Start())
            {
                var io = machine.VirtualIOControlDevice;
                // 48 pins in all, with the third device's pins starting at 32.
                Assert.Equal(32 + 16, io.InputPins.Count);
                Assert.Equal(32 + 16, io.OutputPins.Count);
                for (int i = 0; i < io.InputPins.Count; i++)
                {
                    // PinNo runs across all devices, so it equals the list index.
                    Assert.Equal(i, io.InputPins[i].PinNo);
                    Assert.Equal(i, io.OutputPins[i].PinNo);
                }
                Assert.Equal("Door Sensor", io.InputPins[0].Name);
                // IsNormalLow comes from each pin's section: true for pin 0 and false for pin 3.
                Assert.True(io.InputPins[0].IsNormalLow);
                Assert.Equal("Vacuum Sensor", io.InputPins[3].Name);
                Assert.False(io.InputPins[3].IsNormalLow);
                // Assert.Same shows that the virtual list holds the device's own pin objects, not
                // copies.
                Assert.Same(machine.IODevices[2].InputPins[0], io.InputPins[32]);
                Assert.Equal("Start Button", io.InputPins[32].Name);
                // A pin without a section of its own gets this reserved name with its number.
                Assert.Equal("Reserved Input Pin 4", io.InputPins[4].Name);
                Assert.Same(machine.IODevices[2].OutputPins[0], io.OutputPins[32]);
                Assert.Equal("Table Switch", io.OutputPins[32].Name);
                // DevicePinNo keeps the number within the device, 0, while PinNo is 32.
                Assert.Equal(0, io.OutputPins[32].DevicePinNo);
            }
        }

        [Fact]
        public void SimulationInputStatus_WorksOnlyOffline()
        {
            // The name and Online lines are replaced together, which gives an offline copy of the
            // settings file.
            using (var machine = TestMachine.Start(Settings.Variant("Name = TestMachine\nOnline = true", "Name = TestMachine\nOnline = false")))
            {
                Assert.False(machine.Online);
                machine.VirtualIOControlDevice.SimulationInputStatus(32, true);
                Assert.True(machine.VirtualIOControlDevice.InputPins[32].IsOn);
                // Simulating input 1 on the first device is seen as virtual pin 1.
                machine.IODevices[0].SimulationInputStatus(1, true);
                Assert.True(machine.VirtualIOControlDevice.InputPins[1].IsOn);
                machine.MotionAxes[0].SimulationMotionDoneStatus(false);
                Assert.False(machine.MotionAxes[0].IsMotionDone);
            }
            using (var machine = TestMachine.Start())
            {
                // Online, the same simulation calls change nothing.
                machine.IODevices[0].SimulationInputStatus(1, true);
                Assert.False(machine.IODevices[0].InputPins[1].IsOn);
                machine.MotionAxes[0].SimulationMotionDoneStatus(false);
                Assert.True(machine.MotionAxes[0].IsMotionDone);
            }
        }
    }
}
