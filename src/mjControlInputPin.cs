/*
 * Shows one input pin as a row, with its name and a state box that is lime while the pin is active
 * and silver otherwise. Set InputPin, call InitialComponent to enable the row and take the pin's
 * name, then call RefreshComponent to repaint only the state colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace mjAutomationTools
{
    public partial class mjControlInputPin : UserControl
    {
        public mjControlInputPin() :
            base()
        {
            InitializeComponent();
            InitialData();
        }

        #region property
        [System.ComponentModel.Category("ralrarex"), System.ComponentModel.Description("PinName"), System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public string PinName { get => LLName.Text; set => LLName.Text = value; }

        public mjInputPin InputPin { get => m_input_pin; set => m_input_pin = value; }
        #endregion






        mjInputPin m_input_pin;

        private void InitialData()
        {
            m_input_pin = null;
        }
        public void InitialComponent()
        {
            if (m_input_pin == null)
            {
                // With no pin the row is disabled and keeps its designer name.
                Enabled = false;
                return;
            }
            Enabled = true;
            LLName.Text = m_input_pin.Name;
            if (m_input_pin.IsActive)
            {
                LLState.BackColor = Color.Lime;
            }
            else
            {
                LLState.BackColor = Color.Silver;
            }
        }
        public void RefreshComponent()
        {
            // Unlike InitialComponent, a null pin here leaves Enabled and the colour as they were.
            if (m_input_pin == null)
                return;
            if (m_input_pin.IsActive)
            {
                LLState.BackColor = Color.Lime;
            }
            else
            {
                LLState.BackColor = Color.Silver;
            }
        }
    }
}
