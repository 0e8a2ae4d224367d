using System;
using System.Text;
using System.IO.Ports;
using mjUtility.IniF;

namespace mjAutomationTools
{
    /// <summary>
    /// Adptive Light controller.
    /// </summary>
    public class mjAdptiveLightingDevice : mjSerialPortLightingDevice
    {
        /// <summary>
        /// Initial serial port setting.
        /// </summary>
        /// <param name="section_data">Section data to initialize com port.</param>
        protected override void ComPortSetting(SectionData section_data)
        {
            base.ComPortSetting(section_data);
            m_com_port.Parity = Parity.None;
            m_com_port.NewLine = String.Format("{0}", Convert.ToChar(0x0D));
        }

        /// <summary>
        /// Initial lighting device.
        /// </summary>
        /// <param name="section_data">Section data to initialize lighting device.</param>
        /// <returns>Success (true), failed (false).</returns>
        protected override bool InitialSetting(SectionData section_data)
        {
            /* Turn off all channels */
            for (int i = 0; i < m_max_channel_num; i++)
            {
                TurnOff(i);
            }
            return true;
        }

        /// <summary>
        /// Turn on the power of lighting channel.
        /// </summary>
        /// <param name="channel_id">The lighting channel ID to turn on.</param>
        /// <returns>Success(true), failed(false).</returns>
        protected override bool TurnOn(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_max_channel_num) { m_last_error = "Channel ID超出範圍!"; return false; }

            if (!m_online) { return true; }

            /* Setting th command */
            string cmd = String.Format("#{0}{1}0{2:X02}", 1, channel_id + 1, 0);   // light on
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd);
            byte check_sum = GetCheckSum(cmd_byte);
            // The checksum is appended as two hex digits.
            cmd += check_sum.ToString("X2");

            string result;
            if (!SendCommand(cmd, out result, true))
            {
                m_last_error = "Command power Error: " + result;
                m_log_file.WriteLog(m_name + " - " + m_last_error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turn off the power of lighting channel.
        /// </summary>
        /// <param name="channel_id">The lighting channel ID to turn off.</param>
        /// <returns>Success(true), failed(false).</returns>
        protected override bool TurnOff(int channel_id)
        {
            if (channel_id < 0 || channel_id >= m_max_channel_num) { m_last_error = "Channel ID超出範圍!"; return false; }

            if (!m_online) { return true; }

            /* Setting th command */
            string cmd = String.Format("#{0}{1}0{2:X02}", 2, channel_id + 1, 0);   // light off
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd);
            byte check_sum = GetCheckSum(cmd_byte);
            cmd += check_sum.ToString("X2");

            string result;
            if (!SendCommand(cmd, out result, true))
            {
                m_last_error = "Command power Error: " + result;
                m_log_file.WriteLog(m_name + " - " + m_last_error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Setting the lighting level for lighting channel.
        /// </summary>
        /// <param name="channel_id">The lighting channel ID to setup.</param>
        /// <param name="lighting_level">The level to setup.</param>
        /// <returns>Success(true), failed(false).</returns>
        protected override bool SetLightingLevel(int channel_id, int lighting_level)
        {
            if (channel_id < 0 || channel_id >= m_max_channel_num) { m_last_error = "Channel ID超出範圍!"; return false; }

            if (!m_online) { return true; }

            /* Setting th command */
            string cmd = String.Format("#{0}{1}0{2:X02}", 3, channel_id + 1, lighting_level);   // light level
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd);
            byte check_sum = GetCheckSum(cmd_byte);
            cmd += check_sum.ToString("X2");

            string result;
            if (!SendCommand(cmd, out result, true))
            {
                m_last_error = "Command level Error: " + result;
                m_log_file.WriteLog(m_name + " - " + m_last_error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check the command is passed.
        /// </summary>
        /// <param name="result">Recvived result string.</param>
        /// <returns>Command pass (true), Command fail(false).</returns>
        protected override bool CheckResult(string result)
        {
            // Success means the reply, with any leading 0x02 stripped, is just "#".
            return (result.TrimStart(Convert.ToChar(0x02)) == "#");
        }

        /// <summary>
        /// 取得 byte 陣列的 Check Sum 值
        /// </summary>
        /// <param name="bytes">byte 陣列</param>
        /// <returns>XOR of the bytes</returns>
        private byte GetCheckSum(byte[] bytes)
        {
            // An empty input gives 0.
            if (bytes.Length == 0) { return 0; }

            byte xor_value = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                xor_value = (byte)(xor_value ^ bytes[i]);
            }
            return xor_value;
        }

        /// <summary>
        /// Initial lighting channel.
        /// </summary>
        /// <param name="online">Controll device on line (true), off line (false).</param>
        /// <param name="max_channel_num">Max number of channels.</param>
        public mjAdptiveLightingDevice(bool online, int max_channel_num) : base(online, max_channel_num)
        {
            m_driver_type = mjLightingDriverType.Adptive;
        }
        ~mjAdptiveLightingDevice()
        {
        }
    }
}
