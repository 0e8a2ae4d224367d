/*
 * Typed list of serial port lighting devices.
 */
using System.Collections.ObjectModel;

namespace mjAutomationTools
{
    public class mjSerialPortLightingDevices : Collection<mjSerialPortLightingDevice>
    {
    }
}
