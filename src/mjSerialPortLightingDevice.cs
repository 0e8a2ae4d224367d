/*
 * Base class for lighting controllers reached over a serial port. Registered channels raise power
 * and level events, which call the abstract TurnOn, TurnOff and SetLightingLevel that subclasses
 * turn into device commands. Initial sets up the port from a settings section, opens it and then
 * runs the subclass's InitialSetting. The two SendCommand overloads share one SerialPort, locked
 * per command, and do nothing while the device is offline. The port exists only after
 * ComPortSetting has run, so the port properties and Open need Initial first.
 */
namespace mjAutomationTools
{
    using System;
    using System.IO.Ports;
    using System.Threading;
    using IniF = mjUtility.IniF;


    public abstract class mjSerialPortLightingDevice : mjControlDevice
    {
        /// <summary>
        /// AddChannel uses this as an upper bound on device channel IDs.
        /// </summary>
        protected int m_max_channel_num;
        protected mjLightingDriverType m_driver_type;
        protected mjLightingChannels m_lighting_channels;

        // com port setting
        protected SerialPort m_com_port;
        /// <summary>
        /// Used as the port's ReadTimeout for commands that read a reply.
        /// </summary>
        protected int m_synchronous_read_timeout;   // unit: millisecond
        /// <summary>
        /// Used as the port's ReadTimeout for commands sent without reading a reply.
        /// </summary>
        protected int m_asynchronous_read_timeout;  // unit: millisecond

        #region abstract interface
        protected abstract bool TurnOn(int channel_id);
        protected abstract bool TurnOff(int channel_id);
        protected abstract bool SetLightingLevel(int channel_id, int lighting_level);

        protected abstract bool CheckResult(string result);
        protected abstract bool InitialSetting(IniF.SectionData section_data);
        #endregion

        #region property
        public int MaxChannelNum
        {
            get { return m_max_channel_num; }
        }

        public mjLightingDriverType DriverType
        {
            get { return m_driver_type; }
        }

        public string PortName
        {
            get { return m_com_port.PortName; }
            set { m_com_port.PortName = value; }
        }

        public int BaudRate
        {
            get { return m_com_port.BaudRate; }
            set { m_com_port.BaudRate = value; }
        }

        public Parity ParityCheck
        {
            get { return m_com_port.Parity; }
            set { m_com_port.Parity = value; }
        }

        public int DataBits
        {
            get { return m_com_port.DataBits; }
            set { m_com_port.DataBits = value; }
        }

        public StopBits StopBits
        {
            get { return m_com_port.StopBits; }
            set { m_com_port.StopBits = value; }
        }

        public Handshake HandshakeType
        {
            get { return m_com_port.Handshake; }
            set { m_com_port.Handshake = value; }
        }

        public int SynchronousReadTimeout
        {
            get { return m_synchronous_read_timeout; }
            set { m_synchronous_read_timeout = value; }
        }

        public int AsynchronousReadTimeout
        {
            get { return m_asynchronous_read_timeout; }
            set { m_asynchronous_read_timeout = value; }
        }

        public int WriteTimeout
        {
            get { return m_com_port.WriteTimeout; }
            set { m_com_port.WriteTimeout = value; }
        }

        public string NewLine
        {
            get { return m_com_port.NewLine; }
            set { m_com_port.NewLine = value; }
        }

        public int ReadBufferSize
        {
            get { return m_com_port.ReadBufferSize; }
            set { m_com_port.ReadBufferSize = value; }
        }

        public bool IsConnecting
        {
            get { return m_com_port.IsOpen; }
        }
        #endregion

        #region member function
        /// <summary>
        /// A channel is lit only if it is powered and its user level is non-zero. The light is
        /// switched on before RealLevel is sent. Any exception is logged to m_last_error and the
        /// log file and is not passed on to whoever raised the event.
        /// </summary>
        protected virtual void OnChannelPowerChanged(object sender, EventArgs e)
        {
            try
            {
                mjLightingChannel channel = sender as mjLightingChannel;
                if (channel.PowerOn && channel.UserLevel != 0)
                {
                    TurnOn(channel.DeviceChannelID);
                    SetLightingLevel(channel.DeviceChannelID, channel.RealLevel);
                }
                else
                {
                    TurnOff(channel.DeviceChannelID);
                }
            }
            catch (Exception exc)
            {
                m_last_error = m_name + " - Exception: " + exc.Message;
                m_log_file.WriteLog(m_last_error);
            }
        }

        protected virtual void OnChannelUserLevelChanged(object sender, EventArgs e)
        {
            try
            {
                mjLightingChannel channel = sender as mjLightingChannel;
                // Order for a lit channel: turn on, pause 10 ms, then send the level. For a dark
                // channel the level is still sent first, then after 10 ms the channel is turned
                // off.
                if (channel.PowerOn && channel.UserLevel != 0)
                {
                    TurnOn(channel.DeviceChannelID);
                    Thread.Sleep(10);
                }

                SetLightingLevel(channel.DeviceChannelID, channel.RealLevel);

                if (!channel.PowerOn || channel.UserLevel == 0)
                {
                    Thread.Sleep(10);
                    TurnOff(channel.DeviceChannelID);
                }
            }
            catch (Exception exc)
            {
                m_last_error = m_name + " - Exception: " + exc.Message;
                m_log_file.WriteLog(m_last_error);
            }
        }

        /// <summary>
        /// Any existing port is closed and disposed before a new one is built, so calling this
        /// again leaves no port open. Parity, data bits and stop bits are fixed at 8-N-1 whatever
        /// the section says. HandShake is read as the integer value of the Handshake enum.
        /// </summary>
        protected virtual void ComPortSetting(IniF.SectionData section_data)
        {
            m_synchronous_read_timeout = section_data["SynchronousReadTimeout"].ValueInt32;
            m_asynchronous_read_timeout = section_data["AsynchronousReadTimeout"].ValueInt32;            

            if (m_com_port != null)
            {
                if (m_com_port.IsOpen)
                {
                    m_com_port.Close();
                }

                m_com_port.Dispose();
            }

            m_com_port = new SerialPort();

            // The section holds only the port number, so a ComPort value of 3 gives "COM3".
            m_com_port.PortName = "COM" + section_data["ComPort"].ValueString;
            m_com_port.BaudRate = section_data["BaudRate"].ValueInt32;
            m_com_port.ReadTimeout = m_synchronous_read_timeout;   // unit: millisecond
            m_com_port.WriteTimeout = section_data["WriteTimeout"].ValueInt32;  // unit: millisecond
            m_com_port.Parity = Parity.None;
            m_com_port.DataBits = 8;
            m_com_port.StopBits = StopBits.One;
            m_com_port.Handshake = (Handshake)section_data["HandShake"].ValueInt32;
        }

        public bool Open()
        {
            // While offline, no port is touched and success is reported.
            if (!m_online)
            {
                return true;
            }

            try
            {
                // Opening an already open port is skipped, so repeated calls are harmless.
                if (!m_com_port.IsOpen)
                {
                    m_com_port.Open();
                    m_log_file.WriteLog(m_name + " - Connected!");
                }
            }
            catch (Exception exc)
            {
                m_last_error = m_name + " - Exception: " + exc.Message;
                m_log_file.WriteLog(m_last_error);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes a command without waiting for a reply. Pending input is thrown away first, so
        /// later reads see only new data. The port is locked while writing, so commands from
        /// different threads do not interleave. Returns false only if the write or the discard
        /// throws.
        /// </summary>
        protected virtual bool SendCommand(string cmd)
        {
            if (!m_online)
            {
                return true;
            }

            bool ok = true;
            // Set before taking the lock, so a thread running the other overload can change it
            // while this one waits.
            m_com_port.ReadTimeout = m_asynchronous_read_timeout;

            Monitor.Enter(m_com_port);
            try
            {
                m_com_port.DiscardInBuffer();
                m_com_port.Write(cmd);
                m_log_file.WriteLog(m_name + " - Send Command: " + cmd);
            }
            catch (Exception exc)
            {
                m_last_error = m_name + " - Exception: " + exc.Message;
                m_log_file.WriteLog(m_last_error);
                ok = false;
            }
            finally
            {
                Monitor.Exit(m_com_port);
            }

            return ok;
        }

        /// <summary>
        /// After writing, waits 20 ms and takes only the text that has arrived by then, trimmed, as
        /// the reply. If an exception is thrown, result holds its message instead of a reply.
        /// CheckResult is asked only when check_result is set and the transfer itself worked. While
        /// offline, returns true with an empty result.
        /// </summary>
        protected virtual bool SendCommand(string cmd, out string result, bool check_result)
        {
            result = "";
            if (!m_online)
            {
                return true;
            }

            bool ok = true;
            m_com_port.ReadTimeout = m_synchronous_read_timeout;

            Monitor.Enter(m_com_port);
            try
            {
                m_com_port.DiscardInBuffer();
                m_com_port.Write(cmd);
                m_log_file.WriteLog(m_name + " - Send Command: " + cmd);
                Thread.Sleep(20);
                result = m_com_port.ReadExisting().Trim();
                m_log_file.WriteLog(m_name + " - Return: " + result);
            }
            catch (Exception exc)
            {
                m_last_error = m_name + " - Exception: " + exc.Message;
                m_log_file.WriteLog(m_last_error);
                result = exc.Message;
                ok = false;
            }
            finally
            {
                Monitor.Exit(m_com_port);
            }

            if (check_result)
            {
                if (ok)
                {
                    ok = CheckResult(result);
                }
            }

            if (!ok)
            {
                Console.WriteLine();
            }

            return ok;
        }
        #endregion

        #region constructor/destructor
        /// <summary>
        /// The port stays null until ComPortSetting runs, which happens inside Initial.
        /// </summary>
        public mjSerialPortLightingDevice(bool online, int max_channel_num) :
            base(online)
        {
            m_max_channel_num = max_channel_num;
            m_lighting_channels = new mjLightingChannels();
            m_com_port = null;
        }

        /// <summary>
        /// Closes the channels through Close, then closes and disposes the port if one was built.
        /// </summary>
        ~mjSerialPortLightingDevice()
        {
            Close();

            if (m_com_port != null)
            {
                if (m_com_port.IsOpen)
                {
                    m_com_port.Close();
                }

                m_com_port.Dispose();
            }
        }
        #endregion

        #region Implementation of IDevice
        /// <summary>
        /// The base class is initialized first, so that m_online, the name and the log are ready
        /// before the port is set up and opened. InitialSetting is the last step and runs only once
        /// the port is open.
        /// </summary>
        public override bool Initial(IniF.SectionData section_data)
        {
            if (!base.Initial(section_data))
            {
                return false;
            }

            ComPortSetting(section_data);
            if (!Open())
            {
                return true;
            }

            return InitialSetting(section_data);
        }

        /// <summary>
        /// Closes every registered channel and empties the list. The serial port itself is left
        /// open here.
        /// </summary>
        public override bool Close()
        {
            foreach (mjLightingChannel channel in m_lighting_channels)
            {
                channel.Close();
            }

            m_lighting_channels.Clear();
            return true;
        }
        #endregion

        #region Implementation of ILightingDevice
        /// <summary>
        /// IDs are zero-based: with m_max_channel_num of 4, IDs 0 to 3 are accepted and 4 is
        /// rejected. An accepted channel is subscribed to both events, so its later changes reach
        /// the device.
        /// </summary>
        public virtual bool AddChannel(mjLightingChannel channel)
        {
            if (channel.DeviceChannelID >= m_max_channel_num)
            {
                m_last_error = "Device Channel ID超出範圍!";
                return false;
            }

            channel.PowerChanged += new EventHandler(OnChannelPowerChanged);
            channel.UserLevelChanged += new EventHandler(OnChannelUserLevelChanged);
            m_lighting_channels.Add(channel);
            return true;
        }

        public virtual void RemoveChannel(mjLightingChannel channel)
        {
            // Handlers are removed only for a channel that was actually in the list. A new
            // delegate for the same method on the same instance compares equal, so the
            // unsubscription matches the one made in AddChannel.
            if (m_lighting_channels.Remove(channel))
            {
                channel.PowerChanged -= new EventHandler(OnChannelPowerChanged);
                channel.UserLevelChanged -= new EventHandler(OnChannelUserLevelChanged);
            }
        }

        public virtual void RemoveAllChannel()
        {
            // Walks backwards because each RemoveChannel shrinks the collection, which would shift
            // the indexes still ahead in a forward walk.
            for (int i = m_lighting_channels.Count - 1; i >= 0; --i)
            {
                RemoveChannel(m_lighting_channels[i]);
            }
        }
        #endregion
    }
}
