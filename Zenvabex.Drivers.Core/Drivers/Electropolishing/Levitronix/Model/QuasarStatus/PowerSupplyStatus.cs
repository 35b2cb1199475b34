/*
 * Two-state power supply report: standby or started.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum PowerSupplyStatus
    {
        STANDBY,
        STARTED
    }
}
