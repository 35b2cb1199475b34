/*
 * Operating mode choice between manual and automatic.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum ElectropolishingDeviceMode
    {
        MANUAL,
        AUTOMATIC
    }
}
