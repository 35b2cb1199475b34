/*
 * Callback shape for reporting an ElectropolishingDeviceStatus from a sender.
 */
using Zenvabex.Drivers.Core.Model;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public delegate void ElectropolishingDeviceStatusChange(object sender, ElectropolishingDeviceStatus status);
}
