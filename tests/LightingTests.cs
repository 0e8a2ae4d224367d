/*
 * Drives lighting channels through serial controllers and checks what those controllers report.
 * LightingController starts a Python script for a controller kind and port, waits for its ready
 * line and keeps every line it prints. Each test then polls the last line for the state it
 * expects. The tests check that level and power changes reach the controller as commands, that a
 * missing controller fails only the commands, and how a channel maps its user level to a real
 * level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xunit;

namespace mjAutomationTools.Tests
{
    /// <summary>
    /// The stand-in controller of stubs/lighting_controller.py on a pseudo-terminal linked as
    /// COM&lt;port&gt; in the working folder.
    /// </summary>
    public sealed class LightingController : IDisposable
    {
        private readonly Process m_process;
        public readonly List<string> Lines = new List<string>();

        public LightingController(string kind, int port)
        {
            string script = Settings.PathOf("lighting_controller.py");
            // The script gets the kind, the working folder and the port, and its stdin and stdout
            // are redirected so the test can read its lines and end it.
            m_process = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" {kind} . {port}")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
            });
            // Lines arrive on a reader thread, so adds and reads of Lines take its lock; a null
            // Data marks the end of the output.
            m_process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Lines) Lines.Add(e.Data); };
            m_process.BeginOutputReadLine();
            Assert.True(Settings.WaitFor(() => Lines.Contains("ready"), 10000), "the stand-in controller did not start");
        }

        public string Last
        {
            get { lock (Lines) return Lines[Lines.Count - 1]; }
        }

        public void Dispose()
        {
            // Closing stdin gives the script end of input, and WaitForExit caps the wait at 5
            // seconds.
            m_process.StandardInput.Close();
            m_process.WaitForExit(5000);
        }
    }

    public class LightingTests
    {
        [Theory]
        [InlineData("Ellinvision", 90, 0, "ch2=on,100")]
        [InlineData("Adptive", 91, 1, "ch1=on,40")]
        public void AChannelsLevelAndPower_ReachTheControllerAsItsCommands(string kind, int port, int channel_index, string state)
        {
            using (var controller = new LightingController(kind, port))
            using (var machine = TestMachine.Start())
            {
                var device = machine.LightingDevices[channel_index];
                Assert.True(device.IsConnecting);
                // After connecting, the last line ends with the controller's reply, # for Adptive
                // and OK for Ellinvision, and shows all four channels off at level 0.
                Assert.True(Settings.WaitFor(() => controller.Last.EndsWith(" -> " + (kind == "Adptive" ? "#" : "OK") + " | ch1=off,0 ch2=off,0 ch3=off,0 ch4=off,0")), string.Join("\n", controller.Lines));

                var channel = machine.LightingChannels[channel_index];
                // Adptive level 40 on channel 1 has the checksum 1B.
                channel.UserLevel = kind == "Adptive" ? 4 : 100;
                channel.PowerOn = true;
                Assert.True(Settings.WaitFor(() => controller.Last.Contains(state)), controller.Last);

                // Close turns the channel off and keeps its level.
                channel.Close();
                Assert.True(Settings.WaitFor(() => controller.Last.Contains(state.Replace("on", "off"))), controller.Last);
            }
        }

        [Fact]
        public void WithNoControllerAtThePort_InitialSucceedsAndALevelChangeFails()
        {
            using (var machine = TestMachine.Start())
            {
                var device = machine.LightingDevices[0];
                Assert.False(device.IsConnecting);
                machine.LightingChannels[0].UserLevel = 10;
                // The level is sent first, then the dark channel is turned off: both fail.
                Assert.StartsWith("Command power Error: ", device.LastError);
            }
        }

        [Fact]
        public void AChannel_ComputesItsRealLevelAndClampsItsUserLevelToTheSteps()
        {
            // The section's step count makes 9 the top user level, mapped to a real level of 90.
            var channel = new mjLightingChannel(0);
            Assert.True(channel.Initial(Settings.Section("LightingChannel1")));
            var events = new List<string>();
            channel.UserLevelChanged += (s, e) => events.Add("level " + channel.UserLevel);
            channel.PowerChanged += (s, e) => events.Add("power " + channel.PowerOn);

            channel.UserLevel = 9;
            Assert.Equal(90, channel.RealLevel);
            // 12 is clamped to 9, the value already set, so no level event is raised; -3 is
            // clamped to 0.
            channel.UserLevel = 12;
            Assert.Equal(9, channel.UserLevel);
            channel.UserLevel = -3;
            Assert.Equal(0, channel.UserLevel);
            channel.UserLevel = 5;
            // Cutting the steps to 4 clamps level 5 to 3, at 3 × 100 / 4 = 75, and a MinRealValue
            // of 20 then gives 20 + 3 × 80 / 4 = 80.
            channel.UserSteps = 4;
            Assert.Equal(3, channel.UserLevel);
            Assert.Equal(75, channel.RealLevel);
            channel.MinRealValue = 20;
            Assert.Equal(80, channel.RealLevel);

            channel.PowerOn = true;
            // Close turns power off and raises PowerChanged.
            Assert.True(channel.Close());
            Assert.False(channel.PowerOn);
            Assert.Equal(new[] { "level 9", "level 0", "level 5", "level 3", "power True", "power False" }, events);
        }
    }
}
