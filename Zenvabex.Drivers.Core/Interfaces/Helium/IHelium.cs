/*
 * Connection contract exposing one async leak reading as a double.
 */
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IHelium : Core.Interfaces.ConnectionHandling.IConnection
    {
        Task<double> ReadLeak();
    }
}
