/*
 * Models a mixed module with two 8-pin input ports starting at port 0 and two 8-pin output ports
 * starting at port 2. CreateIOPinList builds 16 reserved input pins and 16 reserved output pins,
 * and each output is wired to OnDOChanged. Initial runs the base setup and then, only when online,
 * initializes the mjAdvantechPCI1202U ring from m_ring_id.
 */
using System.Windows.Forms;

namespace mjAutomationTools
{
    public class mjAdvantechAMAX1756 : mjAdvantechAMAXIOControlDevice
    {
        protected override void CreateIOPinList()
        {
            // AMAX-1756
            m_input_port_count = 2;
            m_output_port_count = 2;
            m_input_start_port_no = 0;
            m_output_start_port_no = 2;
            m_port_pin_size = 8;

            for (int i = 0; i < 32; i++)
            {
                // Indices 0 to 15 become inputs and 16 to 31 outputs; output pins count from 0 on
                // their own ports, which start at port 2.
                if (i < 16)
                {
                    mjInputPin pin = new mjInputPin($"Reserved Input Pin {i}", -1, i);
                    m_input_pins.Add(pin);
                }
                else
                {
                    // Example: i = 20 gives output pin index 4, the fifth pin counted from the
                    // first output port.
                    mjOutputPin pin = new mjOutputPin($"Reserved Output Pin {i}", -1, i - 16);
                    // Only outputs subscribe to OnDOChanged; the input pins created above carry no
                    // change handler.
                    pin.SwitchChanged += OnDOChanged;
                    m_output_pins.Add(pin);
                }
            }
        }

        #region Constructor and Destrutor
        public mjAdvantechAMAX1756(bool online) :
            base(online)
        {
            m_device_type = mjIODeviceType.AMAX1756;
            m_ring_id = 0;
            m_device_ip = 0;
        }

        ~mjAdvantechAMAX1756()
        {
        }
        #endregion

        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            if (!base.Initial(section_data))
                return false;

            if (m_online)
            {
                // A ring failure leaves its LastError in m_last_error and makes Initial return
                // false.
                if (!mjAdvantechPCI1202U.Initial(m_ring_id))
                {
                    m_last_error = mjAdvantechPCI1202U.LastError;
                    return false;
                }
            }

            return true;
        }

        public override bool Close()
        {
            return true;
        }
    }
}
