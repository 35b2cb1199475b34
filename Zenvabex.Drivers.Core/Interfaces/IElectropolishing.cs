/*
 * Electropolishing control contract: apply parameters, start, stop, clear the total or partial
 * ampere meter, and read QuasarStatus. Each command reports EXECUTED or NOT_EXECUTED_OR_INVALID.
 */
using Zenvabex.Drivers.Core;
using Zenvabex.Drivers.Core.Model;
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IElectropolishing : ConnectionHandling.IConnection
    {
        Task<CommandStatus> SetParameters(ElectropolishingDeviceParameters electropolishingDeviceParameters);

        Task<CommandStatus> Start();

        Task<CommandStatus> Stop();

        Task<CommandStatus> ClearAmpereMeter(AmpereMeter ampereMeter);

        Task<QuasarStatus> GetStatus();
    }
}
