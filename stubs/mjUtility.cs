// Stand-in for mjUtility, the maker's utility library (not served by any registry): only the
// members that src/ calls. INI files are parsed by the ini-parser-netstandard package.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace mjUtility.IniF
{
    /// <summary>
    /// One settings file. A missing section reads as an empty section.
    /// </summary>
    public class IniFile
    {
        private IniParser.Model.IniData m_data = new IniParser.Model.IniData();

        public IniFile()
        {
        }

        public IniFile(string path)
        {
            Load(path);
        }

        public bool Load(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            var parser = new IniParser.Parser.IniDataParser();
            parser.Configuration.CaseInsensitive = true;
            parser.Configuration.AllowDuplicateKeys = true;
            parser.Configuration.OverrideDuplicateKeys = true;
            parser.Configuration.SkipInvalidLines = true;
            try
            {
                m_data = parser.Parse(File.ReadAllText(path, Encoding.UTF8));
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool IsSectionExists(string section_name)
        {
            return m_data.Sections.ContainsSection(section_name);
        }

        public SectionData this[string section_name]
        {
            get
            {
                return new SectionData(section_name, IsSectionExists(section_name) ? m_data.Sections[section_name] : null);
            }
        }
    }

    /// <summary>
    /// The keys of one section. A missing key reads as an empty value.
    /// </summary>
    public class SectionData
    {
        private IniParser.Model.KeyDataCollection m_keys;

        public string Name { get; }

        public SectionData(string name, IniParser.Model.KeyDataCollection keys)
        {
            Name = name;
            m_keys = keys;
        }

        public bool IsKeyExists(string key_name)
        {
            return m_keys != null && m_keys.ContainsKey(key_name);
        }

        public KeyValue this[string key_name]
        {
            get { return new KeyValue(IsKeyExists(key_name) ? m_keys[key_name] : ""); }
        }
    }

    /// <summary>
    /// A key's text and its conversions; text that does not convert gives false, 0 or 0.0.
    /// </summary>
    public class KeyValue
    {
        public string ValueString { get; }

        public KeyValue(string value)
        {
            ValueString = (value ?? "").Trim();
        }

        public bool ValueBoolean
        {
            get { return ValueString == "1" || string.Equals(ValueString, "true", StringComparison.OrdinalIgnoreCase); }
        }

        public int ValueInt32
        {
            get { int.TryParse(ValueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value); return value; }
        }

        public double ValueDouble
        {
            get { double.TryParse(ValueString, NumberStyles.Float, CultureInfo.InvariantCulture, out double value); return value; }
        }
    }
}

namespace mjUtility.LogF
{
    /// <summary>
    /// Appends time-stamped lines to the file that the section's LogFile key names, else to
    /// "&lt;section name&gt;.log" in the working folder.
    /// </summary>
    public class LogFile
    {
        private static readonly object s_locker = new object();
        private readonly string m_path;

        public LogFile(IniF.SectionData section_data)
        {
            string path = section_data == null ? "" : section_data["LogFile"].ValueString;
            m_path = path != "" ? path : (section_data == null ? "mjAutomationTools" : section_data.Name) + ".log";
        }

        public void WriteLog(string text)
        {
            lock (s_locker)
            {
                File.AppendAllText(m_path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + text + Environment.NewLine, Encoding.UTF8);
            }
        }
    }

    /// <summary>
    /// Appends an exception, with its stack, to ExceptionDump.log in the working folder.
    /// </summary>
    public static class ExceptionDump
    {
        public static void DumpToFile(Exception ex)
        {
            new LogFile(new IniF.SectionData("ExceptionDump", null)).WriteLog(ex.ToString());
        }
    }
}
