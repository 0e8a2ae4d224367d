/*
 * Checks that IO pins reach the right module port bits through the AMONet simulation. Pins map
 * eight to a port, and the second device's pins start at 32. Input bits written into a module's
 * port reach its pins on a refresh, whether called by hand or made by the running machine. A bad
 * ring or device address fails Initial.
 */
using System.Collections.Generic;
using AMONetLib;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class IOTests
    {
        [Fact]
        public void AnOutputPinSetOn_ReachesItsPortBit()
        {
            using (var machine = TestMachine.Start())
            {
                var outputs = machine.VirtualIOControlDevice.OutputPins;
                // Pin 10 is 8 × 1 + 2, bit 2 of port 1, so the port reads 0x04; turning 11 on and
                // 10 off moves the bit to 0x08.
                outputs[10].On = true;
                Assert.Equal(0x04, AMONet._mnet_io_input(0, 3, 1));
                outputs[11].On = true;
                outputs[10].On = false;
                Assert.Equal(0x08, AMONet._mnet_io_input(0, 3, 1));

                // The AMAX-1756 drives its outputs on ports 2 and 3.
                outputs[32 + 9].On = true;
                // Pin 9 of the second device is bit 1 of its second output port, port 3, giving
                // 0x02.
                Assert.Equal(0x02, AMONet._mnet_io_input(0, 4, 3));
                outputs[32 + 9].On = false;
                Assert.Equal(0, AMONet._mnet_io_input(0, 4, 3));
            }
        }

        [Fact]
        public void AnInputBitOnTheModule_ShowsInRefreshInputStatusAndRaisesThePinsEvents()
        {
            using (var machine = TestMachine.Start())
            {
                // A module of its own, so that only this test refreshes it.
                var device = new mjAdvantechAMAX1752(true);
                Assert.True(device.Initial(Settings.Section("IODevice0", "DeviceIP = 2", "DeviceIP = 12")));
                var pin = device.InputPins[10];
                var events = new List<string>();
                pin.SignalChanged += (s, e) => events.Add("changed");
                pin.SignalActive += (s, e) => events.Add("active");

                // 0x04 on port 1 of device 12 is input pin 10, and RefreshInputStatus raises
                // SignalActive before SignalChanged.
                AMONet._mnet_io_output(0, 12, 1, 0x04);
                device.RefreshInputStatus();
                Assert.True(pin.IsOn);
                Assert.Equal(new[] { "active", "changed" }, events);

                // The machine's loop refreshes the inputs of every device on its own.
                var input = machine.VirtualIOControlDevice.InputPins[32 + 15];
                // 0x80 on port 1 is bit 7, pin 15 of the second device; no refresh is called here,
                // so only the machine's loop can set the pin.
                AMONet._mnet_io_output(0, 4, 1, 0x80);
                Assert.True(Settings.WaitFor(() => input.IsOn));
                AMONet._mnet_io_output(0, 4, 1, 0x00);
                Assert.True(Settings.WaitFor(() => !input.IsOn));
            }
        }

        [Fact]
        public void AnIODeviceOnAnInvalidRingOrAddress_FailsInitial()
        {
            var device = new mjAdvantechAMAX1756(true);
            // RingID 3 and then DeviceIP 70 are each refused, with messages naming the key.
            Assert.False(device.Initial(Settings.Section("IODevice2", "RingID = 0\nDeviceIP = 4", "RingID = 3\nDeviceIP = 4")));
            Assert.Equal("AMAX1756 RingID 設定錯誤!", device.LastError);
            Assert.False(device.Initial(Settings.Section("IODevice2", "DeviceIP = 4", "DeviceIP = 70")));
            Assert.Equal("AMAX1756 DeviceIP 設定錯誤!", device.LastError);
        }
    }
}
