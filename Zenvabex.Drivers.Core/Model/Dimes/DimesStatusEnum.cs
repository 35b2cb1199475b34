/*
 * Device status values carried by the StatusChanged event.
 */
namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public enum DimesStatusEnum
    {
        Starting
        , Started
        , Busy
    }
}
