/*
 * Drives a vacuum table with a main switch output and a bank of level outputs, plus an optional
 * blower that boosts suction. VacuumLevel picks how many level outputs Vacuumize turns on. The
 * state is read only from the sensor. BreakVacuum and ReleaseVacuum both turn every output off,
 * and the blower has its own start and stop.
 */
namespace mjAutomationTools
{
    /// <summary>
    /// It's a '吸附台' which is echo name of mjVacuumSucker!
    /// DO NOT CONFUSE WITH PHYSICS VACUUM PUMP!!!
    /// DO NOT CONFUSE WITH PHYSICS VACUUM PUMP!!!
    /// DO NOT CONFUSE WITH PHYSICS VACUUM PUMP!!!    
    /// </summary>
    public class mjVacuumTable : mjVacuumSuckerBase
    {
        // airblower:
        // on  - 吸附力加強
        // off - 吸附力正常
        private mjOutputPin m_blower_pin;
        public mjOutputPin BlowerPin
        {
            get { return m_blower_pin; }
            set { m_blower_pin = value; }
        }

        private mjOutputPin m_vacuum_switch_pin;
        public mjOutputPin VacuumSwitchPin
        {
            get { return m_vacuum_switch_pin; }
            set { m_vacuum_switch_pin = value; }
        }

        /// <summary>
        /// The property exposes this list read-only, so level pins are added to the list itself
        /// rather than replacing it.
        /// </summary>
        private mjOutputPins m_vacuum_level_pins;
        public mjOutputPins VacuumLevelPins
        {
            get { return m_vacuum_level_pins; }
        }

        private mjInputPin m_vacuum_sensor;
        public mjInputPin VacuumSensor
        {
            get { return m_vacuum_sensor; }
            set { m_vacuum_sensor = value; }
        }

        /// <summary>
        /// A zero-based index into the level pins. Vacuumize turns on every pin up to and including
        /// this index.
        /// </summary>
        private int m_vacuum_level;
        public int VacuumLevel
        {
            get { return m_vacuum_level; }
            set { m_vacuum_level = value; }
        }

        public mjVacuumTable()
        {
            m_blower_pin = null;
            m_vacuum_switch_pin = null;
            m_vacuum_level_pins = new mjOutputPins();
            m_vacuum_sensor = null;
            m_vacuum_level = 0;
        }

        #region implementation of mjVacuumSuckerBase
        /// <summary>
        /// Unlike mjVacuumSucker there is no fall-back to an output pin: with no sensor this always
        /// reports no vacuum.
        /// </summary>
        protected override bool CheckVacuumStatus()
        {
            if (m_vacuum_sensor == null)
            {
                return false;
            }

            return m_vacuum_sensor.IsActive;
        }
        #endregion

        /// <summary>
        /// Does nothing when no blower pin is set, and StopBlower does the same.
        /// </summary>
        public void StartBlower()
        {
            if (m_blower_pin == null)
            {
                return;
            }

            m_blower_pin.Active = true;
        }

        public void StopBlower()
        {
            if (m_blower_pin == null)
            {
                return;
            }

            m_blower_pin.Active = false;
        }

        #region implementation of mjVacuumSuckerBase
        public override void Vacuumize()
        {            
            // With three level pins and VacuumLevel 1, pins 0 and 1 go on and pin 2 goes off.
            // Level 0 lights only pin 0, and a negative level lights none.
            for (int i = 0; i < m_vacuum_level_pins.Count; ++i)
            {
                m_vacuum_level_pins[i].Active = (i <= m_vacuum_level);                
            }

            m_vacuum_switch_pin.Active = true;
        }

        /// <summary>
        /// All level outputs are dropped before the main switch, in the same order that
        /// ReleaseVacuum uses.
        /// </summary>
        public override void BreakVacuum()
        {
            for (int i = 0; i < m_vacuum_level_pins.Count; ++i)
            {
                m_vacuum_level_pins[i].Active = false;
            }

            m_vacuum_switch_pin.Active = false;
        }

        public override void ReleaseVacuum()
        {
            for (int i = 0; i < m_vacuum_level_pins.Count; ++i)
            {
                m_vacuum_level_pins[i].Active = false;
            }

            m_vacuum_switch_pin.Active = false;
        }
        #endregion
    }
}
