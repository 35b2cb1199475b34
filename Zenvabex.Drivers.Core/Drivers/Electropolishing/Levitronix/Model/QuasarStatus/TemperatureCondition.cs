/*
 * Two-state temperature report: OK or over temperature.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum TemperatureCondition
    {
        OK,
        OVER_TEMPERATURE
    }
}
