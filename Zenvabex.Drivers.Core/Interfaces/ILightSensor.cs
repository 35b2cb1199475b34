/*
 * Connection contract answering whether the light is currently on.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ILightSensor : Core.Interfaces.ConnectionHandling.IConnection
    {
        bool ReadIsLightOn();
    }
}
