/*
 * Balance contract: read the current weight or a chosen WeightType asynchronously, and tare,
 * reporting success as a bool.
 */
using Zenvabex.Drivers.Core.Model;
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IBalance : Core.Interfaces.ConnectionHandling.IConnection
    {
        Task<Weight> ReadWeight();

        Task<Weight> ReadWeightByType(WeightType weightType);

        Task<bool> Tare();
    }
}
