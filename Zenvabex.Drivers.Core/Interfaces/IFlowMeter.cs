/*
 * Connection contract exposing one synchronous flow reading as a double.
 */
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IFlowMeter : IConnection
    {
        double ReadFlow();
    }
}
