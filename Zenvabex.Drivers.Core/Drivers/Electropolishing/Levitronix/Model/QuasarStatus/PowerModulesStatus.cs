/*
 * Two-state health flag for the power modules: OK or BAD.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum PowerModulesStatus
    {
        OK,
        BAD
    }
}
