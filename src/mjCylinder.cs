/*
 * Controls a two-position cylinder through a pair of output pins and reads its position from up to
 * two input sensors. The move methods clear the opposite output before setting the new one.
 * IsActive and IsNormal treat a missing sensor as giving the answer that favours their own
 * position.
 */
namespace mjAutomationTools
{
    public class mjCylinder
    {
        private mjOutputPin m_active_pin;
        public mjOutputPin ActivePin
        {
            get { return m_active_pin; }
            set { m_active_pin = value; }
        }

        private mjOutputPin m_normal_pin;
        public mjOutputPin NormalPin
        {
            get { return m_normal_pin; }
            set { m_normal_pin = value; }
        }

        private mjInputPin m_active_sensor;
        public mjInputPin ActiveSensor
        {
            get { return m_active_sensor; }
            set { m_active_sensor = value; }
        }

        private mjInputPin m_normal_sensor;
        public mjInputPin NormalSensor
        {
            get { return m_normal_sensor; }
            set { m_normal_sensor = value; }
        }

        public bool IsActive
        {
            get 
            { 
                // A missing active sensor counts as on and a missing normal sensor as off. With no
                // sensors at all, IsActive and IsNormal therefore both return true.
                bool active_sensor_on = (m_active_sensor != null) ? m_active_sensor.IsActive : true;
                bool normal_sensor_on = (m_normal_sensor != null) ? m_normal_sensor.IsActive : false;
                return active_sensor_on && !normal_sensor_on;
            }
        }

        public bool IsNormal
        {
            get
            {
                // These are the reverse defaults of IsActive. With only the normal sensor fitted
                // and lit, this gives true.
                bool active_sensor_on = (m_active_sensor != null) ? m_active_sensor.IsActive : false;
                bool normal_sensor_on = (m_normal_sensor != null) ? m_normal_sensor.IsActive : true;
                return normal_sensor_on && !active_sensor_on;
            }
        }

        public mjCylinder()
        {
            m_active_pin = null;
            m_normal_pin = null;

            m_active_sensor = null;
            m_normal_sensor = null;
        }

        public void MoveActive()
        {
            // 確保另一方向的IO沒有作動, 避免electromagnetic valve有爭議
            if (m_normal_pin != null)
            {
                m_normal_pin.Active = false;
            }

            if (m_active_pin != null)
            {
                m_active_pin.Active = true;
            }
        }

        /// <summary>
        /// Mirrors MoveActive: the active output is released first, so the two valve coils are
        /// never driven at the same time.
        /// </summary>
        public void MoveNormal()
        {
            if (m_active_pin != null)
            {
                m_active_pin.Active = false;
            }

            // 確保另一方向的IO沒有作動, 避免electromagnetic valve有爭議
            if (m_normal_pin != null)
            {
                m_normal_pin.Active = true;
            }
        }
    }
}
