/*
 * Puts the axis and pin user controls on a real form bound to a started test machine, finds their
 * child controls by name, and checks what they show and what their buttons and check boxes do. Pin
 * levels are also written and read directly through the AMONet library calls. This way, switching
 * output pin 20 is seen as a value on the bus, and a value written to the bus shows up on input
 * pin 20.
 */
using System.Drawing;
using AMONetLib;
using System.Windows.Forms;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class PanelTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Controls.Find searches all descendants and takes the first match. It throws if no
            // control has that name.
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void AnAxisPanel_ShowsTheAxisAndItsSpeedsAndItsButtonsMoveTheAxis()
        {
            using (var machine = TestMachine.Start())
            using (var form = new Form())
            {
                var panel = new mjControlMotionAxis { MotionAxis = machine.MotionAxes[0] };
                form.Controls.Add(panel);
                // The panel is on a shown form before InitialComponent fills its labels, lists and
                // images.
                form.Show();
                panel.InitialComponent();
                Assert.Equal("X", Find<Label>(panel, "LLAxisName").Text);
                var speeds = Find<ComboBox>(panel, "CBSpeed");
                // The combo box lists the axis's two speed templates in order.
                Assert.Equal(new object[] { "S1", "S2" }, new object[] { speeds.Items[0], speeds.Items[1] });
                Assert.Equal("100.00", Find<TextBox>(panel, "TBSpeedMaxV").Text);

                // An absolute move to 7.25 followed by a relative move of -0.25 puts both position
                // and command at 7.000.
                Find<TextBox>(panel, "TBMoveAbs").Text = "7.25";
                Find<Button>(panel, "BTNMoveAbs").PerformClick();
                Assert.True(machine.MotionAxes[0].GetPositionMM(out double pos));
                Assert.Equal(7.25, pos, 6);
                Find<TextBox>(panel, "TBMoveRel").Text = "-0.25";
                Find<Button>(panel, "BTNMoveRel").PerformClick();
                // The labels change only when RefreshComponent is called.
                panel.RefreshComponent();
                Assert.Equal("7.000", Find<Label>(panel, "LLNowPos").Text);
                Assert.Equal("7.000", Find<Label>(panel, "LLNowCmd").Text);
                // The servo label uses the second of its two images.
                Assert.Equal(1, Find<Label>(panel, "LLServo").ImageIndex);
                Assert.Equal(2, Find<Label>(panel, "LLServo").ImageList.Images.Count);
            }
        }

        [Fact]
        public void PinPanels_SwitchTheOutputPinAndFollowTheInputPin()
        {
            using (var machine = TestMachine.Start())
            using (var form = new Form())
            {
                var io = machine.VirtualIOControlDevice;
                var output = new mjControlOutputPin { OutputPin = io.OutputPins[20] };
                var input = new mjControlInputPin { InputPin = io.InputPins[20] };
                form.Controls.Add(output);
                form.Controls.Add(input);
                form.Show();
                output.InitialComponent();
                input.InitialComponent();
                Assert.Equal("Panel Lamp", Find<Label>(output, "LLName").Text);

                Find<CheckBox>(output, "CBCheck").Checked = true;
                Assert.True(io.OutputPins[20].Active);
                // With the box checked, the AMONet input at these arguments reads 0x10; unchecked,
                // it reads 0.
                Assert.Equal(0x10, AMONet._mnet_io_input(0, 3, 2));
                Find<CheckBox>(output, "CBCheck").Checked = false;
                Assert.Equal(0, AMONet._mnet_io_input(0, 3, 2));

                // The state label is Silver before the input is active and Lime after
                // RefreshComponent.
                Assert.Equal(Color.Silver, Find<Label>(input, "LLState").BackColor);
                AMONet._mnet_io_output(0, 2, 2, 0x10);
                Assert.True(Settings.WaitFor(() => io.InputPins[20].IsActive));
                input.RefreshComponent();
                Assert.Equal(Color.Lime, Find<Label>(input, "LLState").BackColor);
                // The bus value is set back to 0 so that later tests start with the input low.
                AMONet._mnet_io_output(0, 2, 2, 0);
            }
        }
    }
}
