using System;
using System.Collections.ObjectModel;

namespace mjAutomationTools
{
    /// <summary>
    /// Output pin class.
    /// </summary>
    public class mjOutputPin
    {
        /// <summary>
        /// 針腳命名
        /// </summary>
        private string m_name;              // Pin name
        /// <summary>
        /// 裝置知道的針腳號碼
        /// </summary>
        private int m_pin_no;               // Pin No.
        /// <summary>
        /// 控制器看到的針腳號碼
        /// </summary>
        private int m_device_pin_no;        // Pin No. of device
        /// <summary>
        /// 此針腳訊號時，是否處於低電位
        /// </summary>
        private bool m_normal_low;          // Is it pin active at normal low?
        /// <summary>
        /// 針腳是否處於高電位
        /// </summary>
        private bool m_is_on;               // Is it pin on?

        /// <summary>
        /// 針腳命名
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// 裝置知道的針腳號碼
        /// </summary>
        public int PinNo
        {
            get { return m_pin_no; }
            set { m_pin_no = value; }
        }

        /// <summary>
        /// 控制器看到的針腳號碼
        /// </summary>
        public int DevicePinNo
        {
            get { return m_device_pin_no; }
            set { m_device_pin_no = value; }
        }

        /// <summary>
        /// 此針腳訊號時，是否處於低電位
        /// </summary>
        public bool IsNormalLow
        {
            get { return m_normal_low; }
            set { m_normal_low = value; }
        }

        /// <summary>
        /// 針腳是否啟動在主動訊號狀態
        /// </summary>
        public bool Active
        {
            get
            {
                // Same active mapping as mjInputPin: normal-low means active when on.
                return m_normal_low ? m_is_on : !m_is_on;
            }
            set
            {
                // Setting Active turns the logical state into the pin level, so callers need not
                // know the pin polarity.
                if (m_normal_low) { Switch(value); }
                else { Switch(!value); }
            }
        }

        /// <summary>
        /// 針腳是否處於高電位
        /// </summary>
        public bool On
        {
            get { return m_is_on; }
            set { Switch(value); }
        }

        /// <summary>
        /// 訊號開啟，高電位時
        /// </summary>
        public event EventHandler SwitchOn;

        /// <summary>
        /// 訊號關閉，低電位時
        /// </summary>
        public event EventHandler SwitchOff;

        /// <summary>
        /// 訊號改變時
        /// </summary>
        public event EventHandler SwitchChanged;

        /// <summary>
        /// Switching the output pin.
        /// </summary>
        /// <param name="on">New switch status.</param>
        private void Switch(bool on)
        {
            // Events fire only when the level actually changes; setting the same value twice does
            // nothing.
            if (m_is_on != on)
            {
                m_is_on = on;
                if(m_is_on)
                {
                    if (SwitchOn != null) { SwitchOn(this, new EventArgs()); }
                }
                else
                {
                    if (SwitchOff != null) { SwitchOff(this, new EventArgs()); }
                }
                // SwitchChanged fires after SwitchOn or SwitchOff, so device writes hooked to it
                // see m_is_on already updated.
                if (SwitchChanged != null) { SwitchChanged(this, new EventArgs()); }
            }
        }

        /// <summary>
        /// Initial the class.
        /// </summary>
        public mjOutputPin()
        {
            m_name = "Unknown";
            m_pin_no = -1;
            m_device_pin_no = -1;
            m_is_on = false;
        }

        /// <summary>
        /// Initial the class.
        /// </summary>
        /// <param name="name">Name of pin.</param>
        /// <param name="pin_no">Pin No.</param>
        /// <param name="device_pin_no">Pin No. of device.</param>
        public mjOutputPin(string name, int pin_no, int device_pin_no)
        {
            m_name = name;
            m_pin_no = pin_no;
            m_device_pin_no = device_pin_no;
            m_is_on = false;
        }
    }

    /// <summary>
    /// Collection of output pins.
    /// </summary>
    public class mjOutputPins : Collection<mjOutputPin>
    {
        public mjOutputPins() : base() { }
    }
}
