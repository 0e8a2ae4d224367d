/*
 * Typed list of vacuum suckers.
 */
using System.Collections.ObjectModel;

namespace mjAutomationTools
{
    public class mjVacuumSuckers : Collection<mjVacuumSucker>
    {
    }
}
