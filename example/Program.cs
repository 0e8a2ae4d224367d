/*
 * Starts the example machine and shows its axes and pins in one window. It loads machine.ini from
 * the program's folder through Initial, and if that fails it shows LastError and quits. Otherwise
 * it builds a panel for every motion axis and every input and output pin of the virtual I/O
 * device. A single timer calls RefreshComponent on all panels, and the machine is closed when the
 * window closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using mjAutomationTools;

namespace mjAutomationToolsExample
{
    /// <summary>
    /// The machine program's part: the machine has no components of its own.
    /// </summary>
    class ExampleMachine : mjMotionExecutor
    {
        protected override bool InitialComponents()
        {
            return true;
        }
    }

    static class Program
    {
        /// <summary>
        /// Loads machine.ini beside the program and shows a panel for each axis and pin.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Makes the relative path "machine.ini" resolve beside the executable even when the
            // program is started from another working folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var machine = new ExampleMachine();
            if (!machine.Initial("machine.ini"))
            {
                MessageBox.Show(machine.LastError, "mjAutomationTools");
                return;
            }

            var form = new Form { Text = machine.Name, AutoScroll = true, Width = 1280, Height = 720 };
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            form.Controls.Add(layout);
            // This Forms timer ticks on the UI thread, so every panel is refreshed there, one
            // after another, every 100 ms.
            var timer = new Timer { Interval = 100 };
            foreach (mjMotionAxis axis in machine.MotionAxes)
            {
                var panel = new mjControlMotionAxis { MotionAxis = axis };
                layout.Controls.Add(panel);
                panel.InitialComponent();
                // panel is declared inside the loop body, so each handler keeps and refreshes its
                // own panel.
                timer.Tick += (s, e) => panel.RefreshComponent();
            }
            foreach (mjInputPin pin in machine.VirtualIOControlDevice.InputPins)
            {
                var panel = new mjControlInputPin { InputPin = pin };
                layout.Controls.Add(panel);
                panel.InitialComponent();
                timer.Tick += (s, e) => panel.RefreshComponent();
            }
            foreach (mjOutputPin pin in machine.VirtualIOControlDevice.OutputPins)
            {
                var panel = new mjControlOutputPin { OutputPin = pin };
                layout.Controls.Add(panel);
                panel.InitialComponent();
                timer.Tick += (s, e) => panel.RefreshComponent();
            }
            timer.Start();
            // machine.Cloae runs when the window closes, before Application.Run returns and Main
            // ends.
            form.FormClosed += (s, e) => machine.Cloae();
            Application.Run(form);
        }
    }
}
