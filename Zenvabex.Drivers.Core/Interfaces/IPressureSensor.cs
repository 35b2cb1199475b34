/*
 * Connection contract exposing one synchronous pressure reading as a double.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IPressureSensor : ConnectionHandling.IConnection
    {
        double ReadPressure();
    }
}
