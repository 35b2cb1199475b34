/*
 * Connection contract exposing one async value reading as a double.
 */
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IComparateur : ConnectionHandling.IConnection
    {
        Task<double> ReadValue();
    }
}
