/*
 * Holds one named speed profile. Velocities and ranges are stored in pulses, times as doubles, and
 * CommandPPM gives millimetre views of the pulse values. mjMotionAxis builds these from INI
 * entries and the axis picks them by name from the collection. The mm setters truncate to whole
 * pulses, so a value written and read back can lose its fraction of a pulse.
 */
namespace mjAutomationTools
{
    public class mjMotionSpeedParam
    {
        /// <summary>
        /// Defaults to 1 in the constructors, so the mm properties then equal the raw pulse values.
        /// </summary>
        public double CommandPPM; // 換算速度單位所需變數

        public string Name;
        public int StartVel;
        public int MaxVel;

        public double AccTime;
        public double DecTime;

        public int AccRange;
        public int DecRange;

        public double StartVelMM
        {
            get { return StartVel / CommandPPM; }
            // Example: at CommandPPM 2000, setting 1.23456 gives 2469.12, which is stored as 2469
            // and reads back as 1.2345.
            set { StartVel = (int)(value * CommandPPM); }
        }

        public double MaxVelMM
        {
            get { return MaxVel / CommandPPM; }
            set { MaxVel = (int)(value * CommandPPM); }
        }

        public double AccRangeMM
        {
            get { return AccRange / CommandPPM; }
            set { AccRange = (int)(value * CommandPPM); }
        }

        public double DecRangeMM
        {
            get { return DecRange / CommandPPM; }
            set { DecRange = (int)(value * CommandPPM); }
        }

        public mjMotionSpeedParam()
        {
            Name = "Unknown";
            StartVel = 0;
            MaxVel = 0;
            AccTime = 0;
            DecTime = 0;
            AccRange = 0;
            DecRange = 0;
            CommandPPM = 1;
        }

        public mjMotionSpeedParam(string name)
        {
            Name = name;
            StartVel = 0;
            MaxVel = 0;
            AccTime = 0;
            DecTime = 0;
            AccRange = 0;
            DecRange = 0;
            CommandPPM = 1;
        }

        public mjMotionSpeedParam(string name, int start_vel, int max_vel, double acc_time, double dec_time, int acc_range, int dec_range, double cmd_ppm)
        {
            Name = name;
            StartVel = start_vel;
            MaxVel = max_vel;
            AccTime = acc_time;
            DecTime = dec_time;
            AccRange = acc_range;
            DecRange = dec_range;
            CommandPPM = cmd_ppm;
        }

        /// <summary>
        /// Copies every field, including Name, into a new independent object.
        /// </summary>
        public mjMotionSpeedParam Clone()
        {
            return new mjMotionSpeedParam(Name, StartVel, MaxVel, AccTime, DecTime, AccRange, DecRange, CommandPPM);
        }

        /// <summary>
        /// Copies every field except Name. A null argument throws NullReferenceException.
        /// </summary>
        public void CopyValue(mjMotionSpeedParam tar_speed)
        {
            this.CommandPPM = tar_speed.CommandPPM;
            this.StartVel = tar_speed.StartVel;
            this.MaxVel = tar_speed.MaxVel;
            this.DecRange = tar_speed.DecRange;
            this.DecTime = tar_speed.DecTime;
            this.AccRange = tar_speed.AccRange;
            this.AccTime = tar_speed.AccTime;
        }
    }

    public class mjMotionSpeedParamCollection : System.Collections.ObjectModel.Collection<mjMotionSpeedParam>
    {
        /// <summary>
        /// This string overload sits beside the inherited int indexer. It does a linear,
        /// case-sensitive search, returns the first item with that name, and returns null if there
        /// is none.
        /// </summary>
        public mjMotionSpeedParam this[string name]
        {
            get 
            {
                foreach (var item in this)
                {
                    if (item.Name == name) return item;
                }
                return null;
            }
        }

        public mjMotionSpeedParamCollection()
        {
        }
    }
}
