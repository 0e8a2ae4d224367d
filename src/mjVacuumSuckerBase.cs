/*
 * Common shape for vacuum holders: subclasses supply the three actions and the status check, and
 * IsVacuum asks the check on every read.
 */
namespace mjAutomationTools
{
    public abstract class mjVacuumSuckerBase
    {
        #region abstract interface
        protected abstract bool CheckVacuumStatus();
        public abstract void Vacuumize();
        public abstract void BreakVacuum();
        public abstract void ReleaseVacuum();
        #endregion

        #region properties
        public bool IsVacuum
        {
            get
            {
                return CheckVacuumStatus();
            }
        }
        #endregion
    }
}
