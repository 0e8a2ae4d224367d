/*
 * Models a module with four 8-pin input ports and no outputs, so CreateIOPinList fills the input
 * list with 32 pins named as reserved. Initial runs the base setup first and then, only when
 * online, initializes the mjAdvantechPCI1202U ring selected by m_ring_id, which the constructor
 * sets to 0.
 */
using System.Windows.Forms;

namespace mjAutomationTools
{
    public class mjAdvantechAMAX1752 : mjAdvantechAMAXIOControlDevice
    {
        protected override void CreateIOPinList()
        {
            // AMAX-1752
            m_input_port_count = 4;
            m_output_port_count = 0;
            m_input_start_port_no = 0;
            m_output_start_port_no = 0;
            m_port_pin_size = 8;

            // 32 is 4 input ports times 8 pins; each pin gets index i from 0 to 31 and -1 as its
            // second argument.
            for (int i = 0; i < 32; i++)
            {
                mjInputPin pin = new mjInputPin($"Reserved Input Pin {i}", -1, i);
                m_input_pins.Add(pin);
            }
        }

        #region Constructor and Destrutor
        public mjAdvantechAMAX1752(bool online) :
            base(online)
        {
            m_device_type = mjIODeviceType.AMAX1752;
            m_ring_id = 0;
            m_device_ip = 0;
        }

        ~mjAdvantechAMAX1752()
        {
        }
        #endregion

        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            if (!base.Initial(section_data))
                return false;

            if (m_online)
            {
                // A ring failure copies the ring's LastError into m_last_error before returning
                // false; offline, the hardware step is skipped and Initial still returns true.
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
