using System;
using System.Collections.ObjectModel;

namespace mjAutomationTools
{
    /// <summary>
    /// Input pin class.
    /// </summary>
    public class mjInputPin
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
        public bool IsActive
        {
            get
            {
                // On a normal-low pin the active state is the high level; otherwise the active
                // state is the low level.
                return m_normal_low ? m_is_on : !m_is_on;
            }
        }

        /// <summary>
        /// 訊號啟動時
        /// </summary>
        public event EventHandler SignalActive;

        /// <summary>
        /// 訊號正常時
        /// </summary>
        public event EventHandler SignalNormal;

        /// <summary>
        /// 針腳是否處於高電位
        /// </summary>
        public bool IsOn
        {
            get { return m_is_on; }
        }

        /// <summary>
        /// 訊號改變時
        /// </summary>
        public event EventHandler SignalChanged;

        /// <summary>
        /// Initial input pin class.
        /// </summary>
        public mjInputPin()
        {
            m_name = "Unknown";
            m_pin_no = -1;
            m_device_pin_no = -1;
            m_normal_low = true;
            // A new pin starts in its normal, inactive level, so the first UpdateStatus reports no
            // change unless the signal is active.
            m_is_on = !m_normal_low;
        }

        /// <summary>
        /// Initial input pin class.
        /// </summary>
        /// <param name="name">Name of pin.</param>
        /// <param name="pin_no">Pin No.</param>
        /// <param name="device_pin_no">Pin No. of device.</param>
        public mjInputPin(string name, int pin_no, int device_pin_no)
        {
            m_name = name;
            m_pin_no = pin_no;
            m_device_pin_no = device_pin_no;
            m_normal_low = true;
            m_is_on = !m_normal_low;
        }

        /// <summary>
        /// Initial input pin class.
        /// </summary>
        /// <param name="name">Name of pin.</param>
        /// <param name="pin_no">Pin No.</param>
        /// <param name="device_pin_no">Pin No. of device.</param>
        /// <param name="normal_low">Is normal low (true) or not (false).</param>

        public mjInputPin(string name, int pin_no, int device_pin_no, bool normal_low)
        {
            m_name = name;
            m_pin_no = pin_no;
            m_device_pin_no = device_pin_no;
            m_normal_low = normal_low;
            m_is_on = !m_normal_low;
        }

        /// <summary>
        /// Update the pin status.
        /// </summary>
        /// <param name="on">New status.</param>
        public void UpdateStatus(bool on)
        {
            // SignalActive or SignalNormal is raised on every call for the new level.
            if(m_normal_low == on) 
            {
                if (SignalActive != null) { SignalActive(this, new EventArgs()); }
            }
            else
            {
                if (SignalNormal != null) { SignalNormal(this, new EventArgs()); }
            }
            // SignalChanged is raised only on a real transition; repeated equal readings stay
            // silent.
            if(m_is_on != on)
            {
                m_is_on = on;
                if (SignalChanged != null) { SignalChanged(this, new EventArgs()); }
            }
        }
    }

    /// <summary>
    /// Collection of input pins.
    /// </summary>
    public class mjInputPins:Collection<mjInputPin>
    {
        public mjInputPins():base() { }
    }

    /// <summary>
    /// IO controller interface.
    /// </summary>
    public abstract class mjIOControlDevice :mjControlDevice
    {
        /// <summary>
        /// 輸入針腳 Collection
        /// </summary>
        protected mjInputPins m_input_pins;

        /// <summary>
        /// 輸出針腳 Collection
        /// </summary>
        protected mjOutputPins m_output_pins;

        /// <summary>
        /// Refresh the current status of output IO device.
        /// </summary>
        /// <returns>success (true), failed (false).</returns>
        protected abstract bool RefreshOutputStatus();

        /// <summary>
        /// Change the status of output IO device.
        /// </summary>
        /// <param name="pin_id">Device PIN ID</param>
        /// <param name="on">On(true), off(false)</param>
        /// <returns></returns>
        protected abstract bool OutputSwitch(int pin_id, bool on);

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
        /// 內部數位輸出點狀態改變引發的事件
        /// </summary>
        /// <param name="sender">事件來源類別物件</param>
        /// <param name="e">事件內容</param>
        protected void OnDOChanged(object sender, EventArgs e)
        {
            mjOutputPin output_pin = sender as mjOutputPin;
            // The handler must be subscribed only to mjOutputPin events; any other sender makes
            // output_pin null.
            OutputSwitch(output_pin.DevicePinNo, output_pin.On);
        }

        /// <summary>
        /// Refresh current input pins status.
        /// </summary>
        public abstract void RefreshInputStatus();

        public mjIOControlDevice(bool online) : base(online)
        {
            m_input_pins = new mjInputPins();
            m_output_pins = new mjOutputPins();
        }
        ~mjIOControlDevice()
        {
            m_input_pins.Clear();
            m_output_pins.Clear();
        }

        /// <summary>
        /// Change the value of input pin.
        /// </summary>
        /// <param name="pin_id">PIN ID</param>
        /// <param name="on">On (true), off(false).</param>
        public void SimulationInputStatus(int pin_id, bool on)
        {
            // Simulation works only offline, so it cannot overwrite live hardware readings.
            if(m_online) { return; }
            // An out-of-range id is ignored silently.
            if(pin_id < 0 || pin_id >= m_input_pins.Count) { return; }

            m_input_pins[pin_id].UpdateStatus(on);
        }
    }

    /// <summary>
    /// Collection of IO control device.
    /// </summary>
    public class mjIOControlDevices : Collection<mjIOControlDevice>
    {
        public mjIOControlDevices() : base() { }
    }
}
