/*
 * Builds one flat numbering over the input and output pins of every IO controller and then every
 * motion controller, so a caller can reach any pin by a single index. InitialInputPins and
 * InitialOutputPins walk the devices in collection order and give each pin a running number from
 * 0. They look that number up as a three-digit key in an INI section to set the pin's name and
 * normal-low flag, then add the same pin object to this class's list. The IniFile overloads check
 * the file and section, then hand the section to the SectionData overloads. SimulationInputStatus
 * forwards a level to a pin by its virtual index.
 */
using System;
using System.Collections.ObjectModel;
using mjUtility.IniF;

namespace mjAutomationTools
{
    /// <summary>
    /// Definition of virtual IO combine by all IO device.
    /// </summary>
    public class mjVirtualIOControlDevice
    {
        /// <summary>
        /// Collection of Input pins.
        /// </summary>
        private mjInputPins m_input_pins;
        /// <summary>
        /// Collection of Output pins.
        /// </summary>
        private mjOutputPins m_output_pins;

        /// <summary>
        /// 輸入訊號集合
        /// </summary>
        public mjInputPins InputPins
        {
            get { return m_input_pins; }
        }

        /// <summary>
        /// 輸出訊號集合
        /// </summary>
        public mjOutputPins OutputPins
        {
            get { return m_output_pins; }
        }

        /// <summary>
        /// 最後發生的錯誤
        /// </summary>
        private string m_last_error;
        /// <summary>
        /// 最後發生的錯誤
        /// </summary>
        public string LastError
        {
            get { return m_last_error; }
        }

        /// <summary>
        /// 初始化實體
        /// </summary>
        public mjVirtualIOControlDevice()
        {
            m_input_pins = new mjInputPins();
            m_output_pins = new mjOutputPins();
        }
        ~mjVirtualIOControlDevice()
        {
            m_input_pins.Clear();
            m_output_pins.Clear();
        }

        /// <summary>
        /// 解析輸入點設定
        /// </summary>
        /// <param name="input_pin">輸入點</param>
        /// <param name="initial_str">設定文字內容</param>
        private void InitialInputPinInfo(mjInputPin input_pin, string initial_str)
        {
            char[] para_split = { ',' };
            // Empty fields are dropped, so "Start, 1" gives ["Start", " 1"] and ",1" gives only
            // ["1"]. With fewer than two fields, the pin keeps its earlier name and flag.
            string[] para_array = initial_str.Split(para_split, StringSplitOptions.RemoveEmptyEntries);
            if (para_array.Length >= 2)
            {
                input_pin.Name = para_array[0].Trim();
                int normal_low = 0;
                // If parsing fails, normal_low is 0. Any value other than 1, including text that
                // doesn't parse, sets IsNormalLow to false.
                int.TryParse(para_array[1].Trim(), out normal_low);
                input_pin.IsNormalLow = (normal_low == 1);
            }
        }

        /// <summary>
        /// 解析輸出點設定
        /// </summary>
        /// <param name="output_pin">輸出點</param>
        /// <param name="initial_str">設定文字內容</param>
        private void InitialOutputPinInfo(mjOutputPin output_pin, string initial_str)
        {
            char[] para_split = { ',' };
            string[] para_array = initial_str.Split(para_split, StringSplitOptions.RemoveEmptyEntries);
            if(para_array.Length >= 2)
            {
                output_pin.Name = para_array[0].Trim();
                int normal_low = 0;
                int.TryParse(para_array[1].Trim(), out normal_low);
                // Same rule as for inputs: only a second field of exactly 1 after trimming makes
                // the pin normal-low.
                output_pin.IsNormalLow = (normal_low == 1);
            }
        }

        /// <summary>
        /// 初始化輸入點
        /// </summary>
        /// <param name="io_devices">IO控制卡集合</param>
        /// <param name="motion_devices">運動控制卡集合</param>
        /// <param name="ini_file">設定檔</param>
        /// <param name="section_name">區段名稱</param>
        /// <returns>成功:true，失敗:false</returns>
        public bool InitialInputPins(mjIOControlDevices io_devices, mjMotionControlDevices motion_devices, IniFile ini_file, string section_name)
        {
            if(ini_file == null) { m_last_error = "設定檔未指定"; return false; }
            if(!ini_file.IsSectionExists(section_name)) { m_last_error = "設定檔未設定"; return false; }
            return InitialInputPins(io_devices, motion_devices, ini_file[section_name]);
        }

        /// <summary>
        /// 初始化輸入點
        /// </summary>
        /// <param name="io_devices">IO控制卡集合</param>
        /// <param name="motion_devices">運動控制卡集合</param>
        /// <param name="section_data">區段內容</param>
        /// <returns>成功:true，失敗:false</returns>
        public bool InitialInputPins(mjIOControlDevices io_devices, mjMotionControlDevices motion_devices, SectionData section_data)
        {
            if(io_devices == null) { m_last_error = "I/O 控制裝置未設定"; return false; }
            if(motion_devices == null) { m_last_error = "運動控制裝置未設定"; return false; }
            if (section_data == null) { m_last_error = "設定檔未設定"; return false; }

            // Clearing first lets a repeated call rebuild the list from index 0 instead of
            // appending a second copy of every pin.
            m_input_pins.Clear();

            // Running virtual index shared by both device loops. For example, IO devices with 16
            // and 8 inputs take 0–15 and 16–23, and the first motion-device input becomes 24.
            int virtual_pin_id = 0;
            foreach(mjIOControlDevice io_device in io_devices)
            {
                for(int device_pin_id = 0; device_pin_id < io_device.InputPins.Count; device_pin_id++)
                {
                    mjInputPin input_pin = io_device.InputPins[device_pin_id];
                    // mjInputPin is a reference type, so this overwrites PinNo on the device's own
                    // pin object. The device's collection then sees the virtual number too.
                    input_pin.PinNo = virtual_pin_id;
                    // Key is the index zero-padded to three digits: pin 7 reads key "007" and pin
                    // 123 reads "123".
                    InitialInputPinInfo(input_pin, section_data[virtual_pin_id.ToString("000")].ValueString);
                    m_input_pins.Add(input_pin);
                    virtual_pin_id++;
                }
            }

            // Motion-device pins are numbered after all IO-device pins. Adding or removing an IO
            // pin therefore shifts every motion pin's index and the INI key it reads.
            foreach(mjMotionControlDevice motion_device in motion_devices)
            {
                for(int device_pin_id = 0; device_pin_id < motion_device.InputPins.Count; device_pin_id++)
                {
                    mjInputPin input_pin = motion_device.InputPins[device_pin_id];
                    input_pin.PinNo = virtual_pin_id;
                    InitialInputPinInfo(input_pin, section_data[virtual_pin_id.ToString("000")].ValueString);
                    m_input_pins.Add(input_pin);
                    virtual_pin_id++;
                }
            }

            return true;
        }

        /// <summary>
        /// 初始化輸出點
        /// </summary>
        /// <param name="io_devices">IO控制卡集合</param>
        /// <param name="motion_devices">運動控制卡集合</param>
        /// <param name="ini_file">設定檔</param>
        /// <param name="section_name">區段名稱</param>
        /// <returns>成功:true，失敗:false</returns>
        public bool InitialOutputPins(mjIOControlDevices io_devices, mjMotionControlDevices motion_devices, IniFile ini_file, string section_name)
        {
            if (ini_file == null) { m_last_error = "設定檔未指定"; return false; }
            if (!ini_file.IsSectionExists(section_name)) { m_last_error = "設定檔未設定"; return false; }
            return InitialOutputPins(io_devices, motion_devices, ini_file[section_name]);
        }

        /// <summary>
        /// 初始化輸出點
        /// </summary>
        /// <param name="io_devices">IO控制卡集合</param>
        /// <param name="motion_devices">運動控制卡集合</param>
        /// <param name="section_data">區段內容</param>
        /// <returns>成功:true，失敗:false</returns>
        public bool InitialOutputPins(mjIOControlDevices io_devices, mjMotionControlDevices motion_devices, SectionData section_data)
        {
            if (io_devices == null) { m_last_error = "I/O 控制裝置未設定"; return false; }
            if (motion_devices == null) { m_last_error = "運動控制裝置未設定"; return false; }
            if (section_data == null) { m_last_error = "設定檔未設定"; return false; }

            // Output numbering is independent of input numbering and also starts again at 0.
            m_output_pins.Clear();

            int virtual_pin_id = 0;
            foreach (mjIOControlDevice io_device in io_devices)
            {
                for (int device_pin_id = 0; device_pin_id < io_device.OutputPins.Count; device_pin_id++)
                {
                    mjOutputPin output_pin = io_device.OutputPins[device_pin_id];
                    output_pin.PinNo = virtual_pin_id;
                    // Output pins read their name and normal-low flag from the same three-digit
                    // key format, in the section passed for outputs.
                    InitialOutputPinInfo(output_pin, section_data[virtual_pin_id.ToString("000")].ValueString);
                    m_output_pins.Add(output_pin);
                    virtual_pin_id++;
                }
            }

            // As with inputs, motion-device outputs continue the count after all IO-device
            // outputs.
            foreach (mjMotionControlDevice motion_device in motion_devices)
            {
                for (int device_pin_id = 0; device_pin_id < motion_device.OutputPins.Count; device_pin_id++)
                {
                    mjOutputPin output_pin = motion_device.OutputPins[device_pin_id];
                    output_pin.PinNo = virtual_pin_id;
                    InitialOutputPinInfo(output_pin, section_data[virtual_pin_id.ToString("000")].ValueString);
                    m_output_pins.Add(output_pin);
                    virtual_pin_id++;
                }
            }

            // Every path past the argument checks returns true. Malformed or short entries only
            // leave a pin's name and flag unchanged.
            return true;
        }

        /// <summary>
        /// Change the value of input pin.
        /// </summary>
        /// <param name="pin_id">PIN ID</param>
        /// <param name="on">On (true), off(false).</param>
        public void SimulationInputStatus(int pin_id, bool on)
        {
            // The index is the virtual pin number, not a device pin number. Out-of-range values
            // are ignored without setting m_last_error. Unlike the per-device method, there is no
            // online check, so UpdateStatus runs whatever the owning device's state.
            if (pin_id < 0 || pin_id >= m_input_pins.Count) { return; }

            m_input_pins[pin_id].UpdateStatus(on);
        }
    }
}
