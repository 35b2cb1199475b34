/*
 * Serial parity settings with fixed numeric values; None is 0, the default.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum Parity
    {
        None = 0,
        Odd = 1,
        Even = 2,
        Mark = 3,
        Space = 4
    }
}
