/*
 * Drives a suction cup with a suck output and a break output, which blows vacuum off. Its vacuum
 * state comes from a sensor when one is fitted. Each action turns one output off before turning
 * the other on.
 */
namespace mjAutomationTools
{   
    public class mjVacuumSucker : mjVacuumSuckerBase
    {                
        private mjOutputPin m_sucker_pin;
        public mjOutputPin SuckerPin
        {
            get { return m_sucker_pin; }
            set { m_sucker_pin = value; }
        }

        private mjOutputPin m_breaker_pin;
        public mjOutputPin BreakerPin
        {
            get { return m_breaker_pin; }
            set { m_breaker_pin = value; }
        }

        private mjInputPin m_vacuum_sensor;
        public mjInputPin VacuumSensor
        {
            get { return m_vacuum_sensor; }
            set { m_vacuum_sensor = value; }
        }

        public mjVacuumSucker()
        {
            m_sucker_pin = null;
            m_breaker_pin = null;
            m_vacuum_sensor = null;
        }

        #region implementation of mjVacuumSuckerBase
        /// <summary>
        /// With a sensor, its reading decides. Without one, the state of the suck output stands in
        /// for the vacuum state. With neither, the answer is false.
        /// </summary>
        protected override bool CheckVacuumStatus()
        {
            if (m_vacuum_sensor == null)
            {
                if (m_sucker_pin == null)
                {
                    return false;
                }
                else
                {
                    return m_sucker_pin.Active;
                }
            }

            return m_vacuum_sensor.IsActive;
        }

        /// <summary>
        /// The break output is released before suction starts, so the two outputs are never on
        /// together.
        /// </summary>
        public override void Vacuumize()
        {   
            if (m_breaker_pin != null)
            {
                m_breaker_pin.Active = false;
            }
            
            if (m_sucker_pin != null)
            {
                m_sucker_pin.Active = true;
            }
        }
        
        /// <summary>
        /// The reverse of Vacuumize: suction stops first, then the break output blows the vacuum
        /// off.
        /// </summary>
        public override void BreakVacuum()
        {
            if (m_sucker_pin != null)
            {
                m_sucker_pin.Active = false;                
            }

            if (m_breaker_pin != null)
            {
                m_breaker_pin.Active = true;
            }
        }

        /// <summary>
        /// Unlike BreakVacuum, this leaves both outputs off.
        /// </summary>
        public override void ReleaseVacuum()
        {
            if (m_sucker_pin != null)
            {
                m_sucker_pin.Active = false;
            }

            if (m_breaker_pin != null)
            {
                m_breaker_pin.Active = false;
            }
        }
        #endregion
    }
}
