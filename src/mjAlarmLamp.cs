/*
 * Drives a three-colour signal lamp and a buzzer through output pins that may each be left null.
 * SetLight turns a flag value into the red, yellow and green pin states, and the four named
 * helpers each pass a single flag to it. StartBuzzer runs ThreadBuzzer on a background thread,
 * which pulses the buzzer until StopBuzzer sets the shared stop flag. BuzzerOn and BuzzerOff write
 * the buzzer pin directly, without the thread.
 */
using System.Threading;

namespace mjAutomationTools
{   
    public class mjAlarmLamp
    {
        private mjOutputPin m_red_light_pin;
        public mjOutputPin RedLightPin
        {
            get { return m_red_light_pin; }
            set { m_red_light_pin = value; }
        }

        private mjOutputPin m_yellow_light_pin;
        public mjOutputPin YellowLightPin
        {
            get { return m_yellow_light_pin; }
            set { m_yellow_light_pin = value; }
        }

        private mjOutputPin m_green_light_pin;
        public mjOutputPin GreenLightPin
        {
            get { return m_green_light_pin; }
            set { m_green_light_pin = value; }
        }

        private mjOutputPin m_buzzer_pin;
        public mjOutputPin BuzzerPin
        {
            get { return m_buzzer_pin; }
            set { m_buzzer_pin = value; }
        }

        /// <summary>
        /// A lamp with no red pin reads as inactive here rather than throwing, and the other three
        /// Is...Active properties work the same way.
        /// </summary>
        public bool IsRedLightActive
        {
            get 
            {
                return (m_red_light_pin != null) && m_red_light_pin.Active; 
            }
        }

        public bool IsYellowLightActive
        {
            get
            {
                return (m_yellow_light_pin != null) && m_yellow_light_pin.Active;
            }
        }

        public bool IsGreenLightActive
        {
            get
            {
                return (m_green_light_pin != null) && m_green_light_pin.Active;
            }
        }

        public bool IsBuzzerLightActive
        {
            get
            {
                return (m_buzzer_pin != null) && m_buzzer_pin.Active;
            }
        }

        /// <summary>
        /// Shared between the caller's thread and the beeping thread. True means no beeping is
        /// wanted, and the beeping loop checks it once per cycle.
        /// </summary>
        private bool m_buzzer_stop;
        private Thread m_buzzer_thread;
        private object m_buzzer_locker;

        public mjAlarmLamp()
        {
            m_red_light_pin = null;
            m_yellow_light_pin = null;
            m_green_light_pin = null;
            m_buzzer_pin = null;

            m_buzzer_stop = true;
            m_buzzer_thread = null;
            // Serializes StartBuzzer calls, so that two calls at the same moment cannot each start
            // a thread.
            m_buzzer_locker = new object();
        }

        /// <summary>
        /// Each cycle holds the buzzer on for 300 ms and off for 1000 ms, so one cycle takes about
        /// 1.3 s. The stop flag is read only at the top of the loop, so the buzzer can go on for up
        /// to about 1.3 s after StopBuzzer is called. With no buzzer pin the thread ends at once.
        /// </summary>
        private void ThreadBuzzer()
        {
            if (m_buzzer_pin == null)
            {
                return;
            }

            while (!m_buzzer_stop)
            {
                m_buzzer_pin.Active = true;
                Thread.Sleep(300);
                m_buzzer_pin.Active = false;
                Thread.Sleep(1000);
            }

            // Leaves the buzzer off even if the loop ended just after switching it on.
            m_buzzer_pin.Active = false;
        }

        public void SetLight(mjAlarmLampLight light)
        {
            bool red_active = false;
            bool yellow_active = false;
            bool green_active = false;

            // When the Off bit is set it wins over every colour bit. Otherwise each colour follows
            // its own bit, so Red|Green gives red on, green on and yellow off.
            if (((int)light & (int)mjAlarmLampLight.Off) > 0)
            {
                red_active = false;
                yellow_active = false;
                green_active = false;
            }
            else
            {
                red_active = ((int)light & (int)mjAlarmLampLight.Red) > 0;
                yellow_active = ((int)light & (int)mjAlarmLampLight.Yellow) > 0;
                green_active = ((int)light & (int)mjAlarmLampLight.Green) > 0;                
            }

            // All three states are worked out before any pin is written. A missing pin is skipped,
            // so a lamp without a yellow pin still takes red and green.
            if (m_red_light_pin != null)
            {
                m_red_light_pin.Active = red_active;
            }

            if (m_yellow_light_pin != null)
            {
                m_yellow_light_pin.Active = yellow_active;
            }

            if (m_green_light_pin != null)
            {
                m_green_light_pin.Active = green_active;
            }
        }

        public void SetLightAllOff()
        {
            SetLight(mjAlarmLampLight.Off);
        }

        public void SetLightRed()
        {
            SetLight(mjAlarmLampLight.Red);
        }

        public void SetLightYellow()
        {
            SetLight(mjAlarmLampLight.Yellow);
        }

        public void SetLightGreen()
        {
            SetLight(mjAlarmLampLight.Green);
        }

        /// <summary>
        /// Starts beeping on a background thread, unless it is beeping already.
        /// </summary>
        public void StartBuzzer()
        {
            lock (m_buzzer_locker)
            {
                // The flag is cleared before the thread check. A thread that StopBuzzer has not
                // yet ended then sees false and keeps looping, so no second thread is started.
                m_buzzer_stop = false;
                if (m_buzzer_thread == null || !m_buzzer_thread.IsAlive)
                {
                    m_buzzer_thread = new Thread(ThreadBuzzer);
                    // A background thread does not keep the process alive if StopBuzzer is never
                    // called.
                    m_buzzer_thread.IsBackground = true;
                    m_buzzer_thread.Start();
                }
            }
        }

        /// <summary>
        /// The beeping thread leaves the buzzer off when it ends.
        /// </summary>
        public void StopBuzzer()
        {
            m_buzzer_stop = true;
        }

        /// <summary>
        /// The running beeping thread overwrites this pin on its next toggle, so this is only
        /// useful while StartBuzzer is not in use.
        /// </summary>
        public void BuzzerOn()
        {
            m_buzzer_pin.Active = true;
        }

        public void BuzzerOff()
        {
            m_buzzer_pin.Active = false;
        }
    }
}
