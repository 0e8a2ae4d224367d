/*
 * Shows one output pin as a name label and a check box, mirroring and setting the pin's Active
 * state. Assign OutputPin, then call InitialComponent to enable the control and load the pin's
 * name and state; RefreshComponent re-reads Active afterwards. Every change of the check box,
 * whether from the box, the label or the control itself, writes back to the pin and turns the
 * label lime while active.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mjAutomationTools
{
    public partial class mjControlOutputPin: UserControl
    {
        public mjControlOutputPin()
        {
            InitializeComponent();
        }

        [Category("ralrarex")]
        [Description("PinName")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string PinName { get => LLName.Text; set => LLName.Text = value; }

        // attributes

        private mjOutputPin m_output_pin;

        public mjOutputPin OutputPin { get => m_output_pin; set => m_output_pin = value; }

        // private functions

        private void InitialData()
        {
            m_output_pin = null;
        }

        /// <summary>
        /// With no pin assigned the whole control is disabled and keeps its current text.
        /// </summary>
        public void InitialComponent()
        {
            if (m_output_pin == null)
            {
                this.Enabled = false;
                return;
            }
            this.Enabled = true;
            LLName.Text = m_output_pin.Name;
            CBCheck.Checked = m_output_pin.Active;
        }

        public void RefreshComponent()
        {
            // Setting Checked raises CheckedChanged only when the value differs, so a change here
            // also recolours the label and writes the same value back to the pin.
            if (m_output_pin == null) return;
            CBCheck.Checked = m_output_pin.Active;
        }

        private void CBCheck_CheckedChanged(object sender, EventArgs e)
        {
            m_output_pin.Active = CBCheck.Checked;
            LLName.BackColor = CBCheck.Checked ? Color.Lime : Color.Transparent;
        }

        private void LLName_Click(object sender, EventArgs e)
        {
            CBCheck.Checked = !CBCheck.Checked;
        }

        private void mjControlOutputPin_Click(object sender, EventArgs e)
        {
            CBCheck.Checked = !CBCheck.Checked;
        }
    }
}
