/*
 * Drives the cylinder, vacuum sucker, vacuum table and alarm lamp and checks their pins. The
 * cylinder and lamp tests use output pins of the started machine's virtual IO device and read the
 * port bits back through AMONet. They also write sensor bits into the simulated input port. The
 * vacuum parts use bare pins with no device behind them. Input bits written here stay set on the
 * module the machine shares, so the cylinder test clears them before it ends.
 */
using System.Threading;
using AMONetLib;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class ActuatorTests
    {
        [Fact]
        public void ACylinder_DrivesOneValveAtATimeAndReadsItsSensors()
        {
            // The machine is disposed at the end of the using block even when an assertion throws.
            using (var machine = TestMachine.Start())
            {
                var io = machine.VirtualIOControlDevice;
                var cylinder = new mjCylinder
                {
                    ActivePin = io.OutputPins[0], NormalPin = io.OutputPins[1],
                    ActiveSensor = io.InputPins[1], NormalSensor = io.InputPins[2],
                };
                cylinder.MoveActive();
                // Output pins 0 and 1 are bits 0 and 1 of port 0, so after MoveActive the low two
                // bits read 0x01: the active valve on, the normal valve off.
                Assert.Equal(0x01, AMONet._mnet_io_input(0, 3, 0) & 0x03);
                // Bit 1 of input port 0 is input pin 1, the ActiveSensor; WaitFor polls because
                // the pin changes only when the machine's loop refreshes its inputs.
                AMONet._mnet_io_output(0, 2, 0, 0x02);
                Assert.True(Settings.WaitFor(() => cylinder.IsActive));
                Assert.False(cylinder.IsNormal);

                cylinder.MoveNormal();
                // MoveNormal swaps the valves, giving 0x02.
                Assert.Equal(0x02, AMONet._mnet_io_input(0, 3, 0) & 0x03);
                // 0x04 is input pin 2, the NormalSensor.
                AMONet._mnet_io_output(0, 2, 0, 0x04);
                Assert.True(Settings.WaitFor(() => cylinder.IsNormal));
                Assert.False(cylinder.IsActive);
                // Clearing the input port leaves no sensor bit set for later tests on the same
                // module.
                AMONet._mnet_io_output(0, 2, 0, 0x00);
            }
        }

        [Fact]
        public void AVacuumSuckerAndTable_SwitchTheirOutputsAndReadTheirSensors()
        {
            var sucker = new mjVacuumSucker { SuckerPin = new mjOutputPin(), BreakerPin = new mjOutputPin() };
            sucker.Vacuumize();
            // With no VacuumSensor, IsVacuum follows the sucker output: true after Vacuumize,
            // false once the breaker takes over.
            Assert.True(sucker.SuckerPin.Active && !sucker.BreakerPin.Active);
            Assert.True(sucker.IsVacuum);
            sucker.BreakVacuum();
            Assert.True(!sucker.SuckerPin.Active && sucker.BreakerPin.Active);
            Assert.False(sucker.IsVacuum);
            sucker.ReleaseVacuum();
            Assert.True(!sucker.SuckerPin.Active && !sucker.BreakerPin.Active);
            sucker.VacuumSensor = new mjInputPin("vacuum", 0, 0, false);
            // Once a sensor is attached, IsVacuum is read from it: a sensor updated with false
            // reads as vacuum here, although the sucker output is off.
            sucker.VacuumSensor.UpdateStatus(false);
            Assert.True(sucker.IsVacuum);

            var table = new mjVacuumTable { VacuumSwitchPin = new mjOutputPin(), BlowerPin = new mjOutputPin(), VacuumLevel = 1 };
            for (int i = 0; i < 3; i++) table.VacuumLevelPins.Add(new mjOutputPin());
            // VacuumLevel 1 turns on level pins 0 and 1 and leaves pin 2 off; the table has no
            // sensor, and IsVacuum stays false with the switch on.
            table.Vacuumize();
            Assert.True(table.VacuumSwitchPin.Active);
            Assert.Equal(new[] { true, true, false }, new[] { table.VacuumLevelPins[0].Active, table.VacuumLevelPins[1].Active, table.VacuumLevelPins[2].Active });
            Assert.False(table.IsVacuum);
            table.StartBlower();
            Assert.True(table.BlowerPin.Active);
            table.StopBlower();
            // BreakVacuum is expected to leave the switch, the first level pin and the blower all
            // off.
            table.BreakVacuum();
            Assert.False(table.VacuumSwitchPin.Active || table.VacuumLevelPins[0].Active || table.BlowerPin.Active);
        }

        [Fact]
        public void AnAlarmLamp_LightsTheColoursOfItsSetAndBeepsUntilStopped()
        {
            using (var machine = TestMachine.Start())
            {
                var io = machine.VirtualIOControlDevice;
                var lamp = new mjAlarmLamp { RedLightPin = io.OutputPins[4], YellowLightPin = io.OutputPins[5], GreenLightPin = io.OutputPins[6], BuzzerPin = io.OutputPins[7] };
                // Red_Green lights pins 4 and 6, bits 4 and 6 of port 0, which is 0x50 in the high
                // nibble.
                lamp.SetLight(mjAlarmLampLight.Red_Green);
                Assert.True(lamp.IsRedLightActive && !lamp.IsYellowLightActive && lamp.IsGreenLightActive);
                Assert.Equal(0x50, AMONet._mnet_io_input(0, 3, 0) & 0xF0);
                // Combined with Off, the Yellow flag lights nothing.
                lamp.SetLight(mjAlarmLampLight.Off | mjAlarmLampLight.Yellow);
                Assert.False(lamp.IsRedLightActive || lamp.IsYellowLightActive || lamp.IsGreenLightActive);
                // Yellow alone is pin 5, 0x20.
                lamp.SetLightYellow();
                Assert.Equal(0x20, AMONet._mnet_io_input(0, 3, 0) & 0xF0);

                // The buzzer pin is expected to go on, off and on again while the buzzer runs;
                // each WaitFor waits for the next change.
                lamp.StartBuzzer();
                Assert.True(Settings.WaitFor(() => lamp.IsBuzzerLightActive));
                Assert.True(Settings.WaitFor(() => !lamp.IsBuzzerLightActive));
                Assert.True(Settings.WaitFor(() => lamp.IsBuzzerLightActive));
                lamp.StopBuzzer();
                // The sleep lets any pending toggle pass before the checks that pin 7 is off and
                // that only the yellow light remains.
                Thread.Sleep(1400);
                Assert.False(lamp.IsBuzzerLightActive);
                Assert.Equal(0x20, AMONet._mnet_io_input(0, 3, 0) & 0xF0);
            }
        }
    }
}
