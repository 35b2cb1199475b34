/*
 * Device categories exposed through IDevice.DeviceType. Member order sets the numeric values, so
 * inserting a member shifts every later one.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum DeviceType
    {
        LaserMarking,
        ImpactMarking,
        LightSensor,
        PressureSensor,
        Tare,
        TagReader,
        SmartCardReader,
        Thermometer,
        HeliumLeakDetector,
        NICard,
        Debimeter,
        Electropolishing,
        CStic
    }
}
