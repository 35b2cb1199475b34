/*
 * Two-value choice between driving by current or by voltage.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum DrivingMode
    {
        CURRENT,
        VOLTAGE
    }
}
