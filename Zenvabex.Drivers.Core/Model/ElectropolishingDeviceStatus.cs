/*
 * A class without members, carrying no state.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public class ElectropolishingDeviceStatus
    {
    }
}
