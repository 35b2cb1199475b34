/*
 * Callback shape for reporting a new status value from a sender.
 */
using Zenvabex.Drivers.Core.Model.Dimes;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public delegate void StatusChange(object sender, DimesStatusEnum status);
}
