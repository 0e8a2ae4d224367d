using System;
using System.IO.Ports;
using mjUtility.IniF;

namespace mjAutomationTools
{
    /// <summary>
    /// Ellinvision Light controller.
    /// </summary>
    public class mjEllinvisionLightingDevice : mjSerialPortLightingDevice
    {
        /// <summary>
        /// Initial serial port setting.
        /// </summary>
        /// <param name="section_data">Section data to initialize com port.</param>
        protected override void ComPortSetting(SectionData section_data)
        {
            base.ComPortSetting(section_data);
            // Ports use no parity and a carriage return as the line terminator.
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
                // Failures are ignored here, so initialization reports success even if some
                // channels could not be turned off.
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
            // The range check runs before the online check, so a bad channel id fails even when
            // offline.
            if (channel_id < 0 || channel_id >= m_max_channel_num) { m_last_error = "Channel ID超出範圍!"; return false; }

            // Offline mode reports success without sending anything.
            if (!m_online) { return true; }

            /* Setting th command */
            string cmd = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}", Convert.ToChar(0x02), Convert.ToChar(0x4D), Convert.ToChar(0x30), Convert.ToChar(0x30),
                Convert.ToChar(0x31 + channel_id), Convert.ToChar(0x31), Convert.ToChar(0x0D), Convert.ToChar(0x00));

            string result;
            // Channel ids are sent as an ASCII digit starting at '1', so ids past 8 give
            // characters that are not digits.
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
            string cmd = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}", Convert.ToChar(0x02), Convert.ToChar(0x4D), Convert.ToChar(0x30), Convert.ToChar(0x30),
                Convert.ToChar(0x31 + channel_id), Convert.ToChar(0x30), Convert.ToChar(0x0D), Convert.ToChar(0x00));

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
            string cmd = String.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}", Convert.ToChar(0x02), Convert.ToChar(0x4C), Convert.ToChar(0x30), Convert.ToChar(0x30),
                Convert.ToChar(0x31 + channel_id), Convert.ToChar(0x30 + lighting_level / 100), Convert.ToChar(0x30 + ((lighting_level / 10) % 10)),
                Convert.ToChar(0x30 + lighting_level % 10), Convert.ToChar(0x0D), Convert.ToChar(0x00));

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
            // A leading 0x02 is stripped before comparing, so replies with or without it both
            // pass.
            return (result.TrimStart(Convert.ToChar(0x02)) == "OK");
        }

        /// <summary>
        /// Initial lighting channel.
        /// </summary>
        /// <param name="online">Controll device on line (true), off line (false).</param>
        /// <param name="max_channel_num">Max number of channels.</param>
        public mjEllinvisionLightingDevice(bool online, int max_channel_num) : base(online, max_channel_num)
        {
            m_driver_type = mjLightingDriverType.Ellinvision;
        }
        ~mjEllinvisionLightingDevice()
        {
        }
    }
}
