/*
 * Callback shape for delivering a DimesMemoryMessage history record from a sender.
 */
using Zenvabex.Drivers.Core.Model.Dimes;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public delegate void HistoryReceive(object sender, DimesMemoryMessage memory);
}
