/*
 * Two-state main power report: voltage out of range, or OK.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum MainPowerStatus
    {
        UNDER_OR_OVER_VOLTAGE,
        OK
    }
}
