/*
 * Holds the state every control board shares: a name, an online flag, the last error text and a
 * log file, all filled from one settings section. The overload taking a file checks that the file
 * and the section exist, records an error text when either is missing, and then hands the section
 * to the virtual Initial, which board types can extend. Close is defined by each board type and is
 * also called from the finalizer. mjControlDevices is a plain collection of such boards.
 */
using System.Collections.ObjectModel;
using mjUtility.IniF;
using mjUtility.LogF;

namespace mjAutomationTools
{
    /// <summary>
    /// 控制板功能介面
    /// </summary>
    public abstract class mjControlDevice
    {

        /// <summary>
        /// Starts from the constructor argument and can only stay true or drop to false in Initial.
        /// </summary>
        protected bool m_online;
        protected string m_name;
        protected string m_last_error;

        protected LogFile m_log_file;

        #region property

        /// <summary>
        /// 在線標籤
        /// </summary>
        public virtual bool Online
        {
            get
            {
                return m_online;
            }
            set
            {
                m_online = value;
            }
        }
        /// <summary>
        /// 控制板名稱
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        public string LastError { get => m_last_error; }

        #endregion 

        /// <summary>
        /// Until Initial runs, the log file stays null and the name and error text hold placeholder
        /// values.
        /// </summary>
        public mjControlDevice(bool online)
        {
            m_name = "Unknown Device";
            m_online = online;
            m_last_error = "N/A";
            m_log_file = null;

        }
        ~mjControlDevice()
        {
            Close();
        }

        /// <summary>
        /// 初始化，實例化後一定要初始化才可用
        /// </summary>
        /// <param name="ini_file">設定檔實例化</param>
        /// <param name="section_name">區段名稱</param>
        /// <returns></returns>
        public bool Initial(IniFile ini_file, string section_name)
        {
            if (ini_file == null)
            {

                m_last_error = "設定檔未指定";
                return false;
            }
            if (!ini_file.IsSectionExists(section_name))
            {
                m_last_error = "設定檔未設定";
                return false;
            }
            return Initial(ini_file[section_name]);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="section_data"></param>
        /// <returns></returns>
        virtual public bool Initial(SectionData section_data)
        {
            if (section_data == null)
            {
                // A null section returns false without touching m_last_error, so LastError keeps
                // its previous text.
                return false;
            }
            m_name = section_data["Name"].ValueString;
            // Example: a board built online whose section says Online false ends offline, and a
            // board built offline stays offline whatever the section says.
            m_online = m_online && section_data["Online"].ValueBoolean;
            m_last_error = "N/A";
            // Each call builds a new log file from the same section.
            m_log_file = new LogFile(section_data);
            return true;
        }

        abstract public bool Close();
    }


    public class mjControlDevices : Collection<mjControlDevice>
    {
        public mjControlDevices() : base()
        {
        }
    }
}
