/*
 * An empty class with no members or behavior.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public class ElectropolishingDeviceParameters
    {
    }
}
