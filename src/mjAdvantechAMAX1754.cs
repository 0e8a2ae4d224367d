/*
 * Models a module with four 8-pin output ports and no inputs. CreateIOPinList creates 32 reserved
 * output pins and hooks each pin's SwitchChanged to the inherited OnDOChanged handler. Initial
 * chains to the base setup and then, only when online, brings up the mjAdvantechPCI1202U ring
 * given by m_ring_id.
 */
using System.Windows.Forms;

namespace mjAutomationTools
{
    public class mjAdvantechAMAX1754 : mjAdvantechAMAXIOControlDevice
    {
        protected override void CreateIOPinList()
        {
            // AMAX-1754
            m_input_port_count = 0;
            m_output_port_count = 4;
            m_input_start_port_no = 0;
            m_output_start_port_no = 0;
            m_port_pin_size = 8;

            for (int i = 0; i < 32; i++)
            {
                mjOutputPin pin = new mjOutputPin($"Reserved Output Pin {i}", -1, i);
                // Without this subscription, switching a pin would never reach OnDOChanged.
                pin.SwitchChanged += OnDOChanged;
                m_output_pins.Add(pin);
            }
        }

        #region Constructor and Destrutor
        public mjAdvantechAMAX1754(bool online) :
            base(online)
        {
            m_device_type = mjIODeviceType.AMAX1754;
            m_ring_id = 0;
            m_device_ip = 0;
        }

        ~mjAdvantechAMAX1754()
        {
        }
        #endregion

        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            if (!base.Initial(section_data))
                return false;

            if (m_online)
            {
                // On failure the ring's LastError is kept in m_last_error and Initial returns
                // false; offline, this step is skipped.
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
