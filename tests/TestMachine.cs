using System;
using System.IO;
using System.Threading;
using mjAutomationTools;
using mjUtility.IniF;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mjAutomationTools.Tests
{
    /// <summary>
    /// The caller's part of a machine: a subclass of mjMotionExecutor that shows its devices.
    /// </summary>
    public class TestMachine : mjMotionExecutor, IDisposable
    {
        public mjMotionControlDevices MotionDevices => m_motion_devices;
        public mjIOControlDevices IODevices => m_io_devices;
        public mjCaptureControlDevices CaptureDevices => m_capture_devices;
        public mjSerialPortLightingDevices LightingDevices => m_lighting_drivers;

        protected override bool InitialComponents() => true;

        /// <summary>
        /// Loads the settings file (in the test's folder) and checks that the machine starts.
        /// </summary>
        public static TestMachine Start(string setting_file = "machine.ini")
        {
            var machine = new TestMachine();
            Assert.True(machine.Initial(Settings.PathOf(setting_file)), machine.LastError);
            Assert.True(machine.WaitForMachineIdle(5000));
            return machine;
        }

        public void Dispose()
        {
            Cloae();
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// The settings files under data/, and variants of them with one line changed.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The files name each other by relative paths, so the data folder is the working folder.
        /// </summary>
        public static string PathOf(string name)
        {
            Directory.SetCurrentDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            return Path.GetFullPath(name);
        }

        public static string Variant(string old_line, string new_line, string name = "machine.ini")
        {
            string text = File.ReadAllText(PathOf(name));
            Assert.Contains(old_line, text);
            string path = PathOf("variant_" + name);
            File.WriteAllText(path, text.Replace(old_line, new_line));
            return path;
        }

        public static SectionData Section(string section_name, string old_line = null, string new_line = null)
        {
            return new IniFile(old_line == null ? PathOf("machine.ini") : Variant(old_line, new_line))[section_name];
        }

        public static double Position(mjMotionAxis axis)
        {
            Assert.True(axis.GetPositionMM(out double pos), axis.LastError);
            return pos;
        }

        /// <summary>
        /// Polls until the condition holds or two seconds pass.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeout_ms = 2000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout_ms);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(5);
            }
            return true;
        }
    }
}
