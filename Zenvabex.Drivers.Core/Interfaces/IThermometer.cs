/*
 * Connection contract exposing one synchronous temperature reading as a double.
 */
using Zenvabex.Drivers.Core.Interfaces;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IThermometer : Core.Interfaces.ConnectionHandling.IConnection
    {
        double ReadTemperature();
    }
}
