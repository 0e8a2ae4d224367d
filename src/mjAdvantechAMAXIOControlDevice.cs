using System;

/* Import AMONet IO library */
using AMONetLib;

namespace mjAutomationTools
{
    /// <summary>
    /// Device Class of Advantech I/O module, AMAX series
    /// </summary>
    public abstract class mjAdvantechAMAXIOControlDevice : mjIOControlDevice
    {
        /// <summary>
        /// Type of I/O device.
        /// </summary>
        protected mjIODeviceType m_device_type;
        /// <summary>
        /// Ring ID of the I/O device.
        /// </summary>
        protected ushort m_ring_id;
        /// <summary>
        /// IP of the I/O device
        /// </summary>
        protected ushort m_device_ip;
        /// <summary>
        /// Total input ports number of the I/O device.
        /// </summary>
        protected int m_input_port_count;
        /// <summary>
        /// Total output ports number of the I/O device.
        /// </summary>
        protected int m_output_port_count;
        /// <summary>
        /// Real start port number of the first input port on the module.
        /// </summary>
        protected int m_input_start_port_no;
        /// <summary>
        /// Real start port number of the first output port on the module.
        /// </summary>
        protected int m_output_start_port_no;
        /// <summary>
        /// Number of digital poins of each port.
        /// </summary>
        protected int m_port_pin_size;

        /// <summary>
        /// 將所有 Input pin 及 Output pin 建立到 device 中，由衍生類別實現。
        /// </summary>
        protected abstract void CreateIOPinList();

        /// <summary>
        /// Ring ID of the I/O device.
        /// </summary>
        public ushort RingID
        {
            get { return m_ring_id; }
            set { m_ring_id = value; }
        }
        /// <summary>
        /// IP of the I/O device
        /// </summary>
        public ushort DeviceIP
        {
            get { return m_device_ip; }
            set { m_device_ip = value; }
        }
        /// <summary>
        /// Type of I/O device
        /// </summary>
        public mjIODeviceType DeviceType
        {
            get { return m_device_type; }
        }

        /// <summary>
        /// Read the switch status form output device.
        /// </summary>
        protected override bool RefreshOutputStatus()
        {
            // Offline devices skip hardware access and report success, so the pin states stay as
            // last set in memory.
            if(!m_online) { return true; }

            short read_value;
            int pin_id = 0;
            /* ports loop */
            for(int port_id = m_output_start_port_no; port_id < (m_output_start_port_no + m_output_port_count); port_id++)
            {
                /* Read port status */
                lock(this)
                {
                    // The lock serializes this read with the read-modify-write in OutputSwitch, so
                    // a refresh cannot interleave with a write to the same port.
                    read_value = AMONet._mnet_io_input(m_ring_id, m_device_ip, (byte)port_id);
                }
                /* pins loop */
                for(int pin_no = 0; pin_no < m_port_pin_size; pin_no++)
                {
                    // Output pins are filled in port order, so m_output_pins must hold exactly
                    // m_output_port_count * m_port_pin_size entries or this index runs past the
                    // end.
                    m_output_pins[pin_id].On = ((1 << pin_no & read_value) > 0);
                    pin_id++;
                }
            }
            return true;
        }

        /// <summary>
        /// Change the value of digital pin.
        /// </summary>
        /// <param name="pin_id">Device PIN ID</param>
        /// <param name="on">On(true), off(false)</param>
        /// <returns></returns>
        protected override bool OutputSwitch(int pin_id, bool on)
        {
            if(!m_online) { return true; }

            /* Setup port id and bit id */
            int port_id = m_output_start_port_no + pin_id / m_port_pin_size;
            // Example with 8 pins per port and start port 2: pin_id 11 gives port 3, bit 3.
            ushort bit_id = (ushort)(pin_id % m_port_pin_size);

            /* Read port value */
            lock(this)
            {
                // The current port value is read first so that only the target bit changes and the
                // other pins on the port keep their state.
                short read_value = AMONet._mnet_io_input(m_ring_id, m_device_ip, (byte)port_id);
                // Write on device.
                if(on)
                {
                    read_value = (short)(read_value | (1 << bit_id));
                }
                else
                {
                    read_value = (short)(read_value & (~(1 << bit_id)));
                }
                // Only the low byte is written, so bit_id must stay below 8.
                AMONet._mnet_io_output(m_ring_id, m_device_ip, (byte)port_id, (byte)read_value);
            }
            return true;
        }

        /// <summary>
        /// Initial device class.
        /// </summary>
        /// <param name="online">Device is on line (true), off line(false)</param>
        public mjAdvantechAMAXIOControlDevice(bool online) : base(online)
        {
        }
        ~mjAdvantechAMAXIOControlDevice()
        {
        }

        /// <summary>
        /// Initial the device by INI file settings.
        /// </summary>
        /// <param name="section_data">INI file section data for initialize.</param>
        /// <returns>Successful (true), failed(false).</returns>
        public override bool Initial(mjUtility.IniF.SectionData section_data)
        {
            if(!base.Initial(section_data)) { return false; }

            m_ring_id = (ushort)section_data["RingID"].ValueInt32;
            // RingID must be 0 or 1; the lower bound test can never fail on an unsigned value.
            if(m_ring_id < 0 || m_ring_id > 1) { m_last_error = m_name + " RingID 設定錯誤!"; return false; }
            m_device_ip = (ushort)section_data["DeviceIP"].ValueInt32;
            // DeviceIP must be in the range 0 to 64.
            if(m_device_ip < 0 || m_device_ip > 64) { m_last_error = m_name + " DeviceIP 設定錯誤!"; return false; }

            // Pins are built only after the ring and address are valid, because derived classes
            // may use them.
            CreateIOPinList();
            return true;
        }

        /// <summary>
        /// Read the switch status form input device.
        /// </summary>
        public override void RefreshInputStatus()
        {
            if(!m_online) { return; }

            short read_value;
            for(int port_id = m_input_start_port_no; port_id < (m_input_start_port_no + m_input_port_count); port_id++)
            {
                /* Read port status */
                read_value = AMONet._mnet_io_input(m_ring_id, m_device_ip, (byte)port_id);
                for(int pin_no = 0; pin_no < m_port_pin_size; pin_no++)
                {
                    // The index uses the absolute port_id, not the offset from
                    // m_input_start_port_no, so a non-zero start port shifts the index by start *
                    // pin size.
                    m_input_pins[port_id * m_port_pin_size + pin_no].UpdateStatus((1 << pin_no & read_value) > 0);
                }
            }
        }
    }
}
