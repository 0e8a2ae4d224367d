using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class PanelTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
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
                form.Show();
                panel.InitialComponent();
                Assert.Equal("X", Find<Label>(panel, "LLAxisName").Text);
                var speeds = Find<ComboBox>(panel, "CBSpeed");
                Assert.Equal(new object[] { "S1", "S2" }, new object[] { speeds.Items[0], speeds.Items[1] });
                Assert.Equal("100.00", Find<TextBox>(panel, "TBSpeedMaxV").Text);

                Find<TextBox>(panel, "TBMoveAbs").Text = "7.25";
                Find<Button>(panel, "BTNMoveAbs").PerformClick();
                Assert.True(machine.MotionAxes[0].GetPositionMM(out double pos));
                Assert.Equal(7.25, pos, 6);
                Find<TextBox>(panel, "TBMoveRel").Text = "-0.25";
                Find<Button>(panel, "BTNMoveRel").PerformClick();
                panel.RefreshComponent();
                Assert.Equal("7.000", Find<Label>(panel, "LLNowPos").Text);
                Assert.Equal(1, Find<Label>(panel, "LLServo").ImageIndex);
                Assert.Equal(2, Find<Label>(panel, "LLServo").ImageList.Images.Count);
            }
        }
    }
}
