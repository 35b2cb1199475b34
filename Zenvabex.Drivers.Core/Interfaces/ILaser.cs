/*
 * Laser contract: load a named job and set a named text value, each reporting success.
 */
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ILaser : IConnection
    {
        Task<bool> LoadJob(string jobName);

        Task<bool> SetValue(string name, string text);
    }
}
