/*
 * Selects the total or the partial ampere meter to clear.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum AmpereMeter
    {
        TOTAL,
        PARTIAL
    }
}
