using System;
using System.Collections.ObjectModel;
using mjUtility.IniF;

namespace mjAutomationTools
{
    /// <summary>
    /// Lighting channel class.
    /// </summary>
    public class mjLightingChannel
    {
        /// <summary>
        /// Name of lighting channel.
        /// </summary>
        private string m_name;
        /// <summary>
        /// Channel ID.
        /// </summary>
        private int m_channel_id;
        /// <summary>
        /// Device ID
        /// </summary>
        private int m_device_id;
        /// <summary>
        /// Device channel ID.
        /// </summary>
        private int m_device_channel_id;
        /// <summary>
        /// Lighting device power status.
        /// </summary>
        private bool m_power_on;
        /// <summary>
        /// Max lighting level of channels.
        /// </summary>
        private int m_max_real_level;
        /// <summary>
        /// Min lighting level of channels.
        /// </summary>
        private int m_min_real_level;
        /// <summary>
        /// Light level steps for user.
        /// </summary>
        private int m_user_steps;
        /// <summary>
        /// Light level for user.
        /// </summary>
        private int m_user_level;
        /// <summary>
        /// Last error content occured in library.
        /// </summary>
        private string m_last_error;

        /// <summary>
        /// 名稱
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Channel ID
        /// </summary>
        public int ChannelID
        {
            get { return m_channel_id; }
        }

        /// <summary>
        /// Device ID
        /// </summary>
        public int DeviceID
        {
            get { return m_device_id; }
        }

        /// <summary>
        /// 裝置上的通道 ID。
        /// </summary>
        public int DeviceChannelID
        {
            get { return m_device_channel_id; }
        }

        /// <summary>
        /// 電源狀態
        /// </summary>
        public bool PowerOn
        {
            get
            {
                return m_power_on;
            }
            set
            {
                SetPower(value);
            }
        }

        /// <summary>
        /// 最大亮度
        /// </summary>
        public int MaxRealValue
        {
            get { return m_max_real_level; }
            set
            {
                m_max_real_level = value;
                // Changing a limit re-runs the clamp so the user level stays valid and listeners
                // are told if it moves.
                SetUserLevel(m_user_level);
            }
        }

        /// <summary>
        /// 最小亮度
        /// </summary>
        public int MinRealValue
        {
            get { return m_min_real_level; }
            set
            {
                m_min_real_level = value;
                SetUserLevel(m_user_level);
            }
        }

        /// <summary>
        /// 亮度等級
        /// </summary>
        public int UserSteps
        {
            get { return m_user_steps; }
            set
            {
                m_user_steps = value;
                // Shrinking the step count pulls the current level down to UserSteps - 1.
                SetUserLevel(m_user_level);
            }
        }

        /// <summary>
        /// 使用者設定
        /// </summary>
        public int UserLevel
        {
            get { return m_user_level; }
            set { SetUserLevel(value); }
        }

        /// <summary>
        /// 實際設定值
        /// </summary>
        public int RealLevel
        {
            get { return GetRealLevel(); }
        }

        /// <summary>
        /// 最後錯誤
        /// </summary>
        public virtual string LastError
        {
            get { return m_last_error; }
        }

        /// <summary>
        /// 使用者設定值變更
        /// </summary>
        public event EventHandler UserLevelChanged;

        /// <summary>
        /// 電源狀態變更
        /// </summary>
        public event EventHandler PowerChanged;

        /// <summary>
        /// 設定使用者亮度值
        /// </summary>
        /// <param name="user_level">新亮度 </param>
        private void SetUserLevel(int user_level)
        {
            if (user_level < 0) { user_level = 0; }
            // With UserSteps of zero or less the level ends below zero, since the upper clamp runs
            // after the lower one.
            if (user_level >= m_user_steps) { user_level = m_user_steps - 1; }

            bool user_level_changed = (m_user_level != user_level);
            // The value is stored before the event fires, so handlers read the new level.
            m_user_level = user_level;
            if (user_level_changed)
            {
                SendUserLevelChangEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// 設定啟用狀態
        /// </summary>
        /// <param name="power_on">新啟用狀態</param>
        private void SetPower(bool power_on)
        {
            bool power_changed = (m_power_on != power_on);
            m_power_on = power_on;
            if (power_changed)
            {
                SendPowerChangeEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// 取得實際亮度
        /// </summary>
        /// <returns>實際亮度</returns>
        private int GetRealLevel()
        {
            // Example with the defaults 0 to 255 and 256 steps: step size is 256 / 256 = 1, so
            // level 100 gives 100. With 0 to 99 and 10 steps, level 9 gives 9 * 10 + 0.5, so 90.
            return (int)(((double)(m_max_real_level - m_min_real_level + 1) / m_user_steps) * m_user_level + m_min_real_level + 0.5);
        }

        /// <summary>
        /// 送出使用者設定值變更事件
        /// </summary>
        /// <param name="sender">事件來源，用這個類別本身去定義</param>
        /// <param name="e">事件傳送之內容</param>
        protected virtual void SendUserLevelChangEvent(object sender, EventArgs e)
        {
            // Handler exceptions are caught and kept in LastError so a faulty subscriber cannot
            // break a level change.
            try
            {
                if (UserLevelChanged != null) { UserLevelChanged(this, e); }
            }
            catch (Exception ex)
            {
                m_last_error = m_name + " - Exception: " + ex.Message;
            }
        }

        /// <summary>
        /// 送出電源狀態變更事件
        /// </summary>
        /// <param name="sender">事件來源，用這個類別本身去定義</param>
        /// <param name="e">事件傳送之內容</param>
        protected virtual void SendPowerChangeEvent(object sender, EventArgs e)
        {
            try
            {
                if (PowerChanged != null) { PowerChanged(this, e); }
            }
            catch (Exception ex)
            {
                m_last_error = m_name + " - Exception: " + ex.Message;
            }
        }

        /// <summary>
        /// Initial lighting channel.
        /// </summary>
        /// <param name="channel_id">Channel id</param>
        public mjLightingChannel(int channel_id)
        {
            m_channel_id = channel_id;
            m_name = "Unknown";
            m_power_on = false;
            m_max_real_level = 255;
            m_min_real_level = 0;
            m_user_steps = 256;
            m_user_level = 0;
        }
        ~mjLightingChannel()
        {
            // Close in the finalizer may raise PowerChanged on the finalizer thread.
            Close();
        }

        /// <summary>
        /// Initial lighting channel.
        /// </summary>
        /// <param name="ini_file">Ini file setting for initialize lighting channel.</param>
        /// <param name="section_name">Section name for initialize lighting channel.</param>
        /// <returns>Success (true), failed (false).</returns>
        public virtual bool Initial(IniFile ini_file, string section_name)
        {
            if (ini_file == null) { m_last_error = "設定檔未指定"; return false; }
            if (!ini_file.IsSectionExists(section_name)) { m_last_error = "設定檔未設定"; return false; }
            return Initial(ini_file[section_name]);
        }

        /// <summary>
        /// Initial lighting channel.
        /// </summary>
        /// <param name="section_data">Section data for initialize lighting channel.</param>
        /// <returns>Success (true), failed (false).</returns>
        public virtual bool Initial(SectionData section_data)
        {
            if (section_data == null) { m_last_error = "設定檔內容未指定"; return false; }

            m_name = section_data["Name"].ValueString;
            m_device_id = section_data["DeviceID"].ValueInt32;
            if(m_device_id < 0) { m_last_error = "設定 Device ID 異常!"; return false; }
            m_device_channel_id = section_data["DeviceChannelID"].ValueInt32;
            if(m_device_channel_id < 0) { m_last_error = "設定 Device Channel ID 異常!"; return false; }
            m_max_real_level = section_data["MaxRealLevel"].ValueInt32;
            m_min_real_level = section_data["MinRealLevel"].ValueInt32;
            // These values are assigned directly without the clamp or change events, so the
            // current user level is not checked against the new step count.
            m_user_steps = section_data["UserSteps"].ValueInt32;

            // "N/A" marks that no error has occurred since the last successful initialization.
            m_last_error = "N/A";
            return true;
        }

        /// <summary>
        /// Close lighting channel.
        /// </summary>
        /// <returns>Success (true), failed (false).</returns>
        public virtual bool Close()
        {
            if (m_power_on)
            {
                // Power is only turned off through SetPower, so PowerChanged listeners can switch
                // off the hardware.
                SetPower(false);
            }
            return true;
        }
    }

    /// <summary>
    /// Collection of lighting channels.
    /// </summary>
    public class mjLightingChannels : Collection<mjLightingChannel>
    {
        public mjLightingChannels() : base() { }
    }
}
