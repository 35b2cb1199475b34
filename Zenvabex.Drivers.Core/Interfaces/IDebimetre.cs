/*
 * Connection contract with async flow and pressure readings as doubles.
 */
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IDebimetre : Core.Interfaces.ConnectionHandling.IConnection
    {
        Task<double> ReadFlow();

        Task<double> ReadPressure();
    }
}
