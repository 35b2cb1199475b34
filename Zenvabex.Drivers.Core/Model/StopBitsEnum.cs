/*
 * Stop-bit settings with fixed numbers; OnePointFive is 3, not 1.5.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum StopBits
    {
        None = 0,
        One = 1,
        Two = 2,
        OnePointFive = 3,
    }
}
