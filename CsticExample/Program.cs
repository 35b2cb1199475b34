using System;
using Zenvabex.Drivers.Core.Common.ConnectionHandling;
using Zenvabex.Drivers.CSTIC.DeviceImplementation;

// Connects to a CSTIC sensor on the port given, prints what it reads and closes.
// Usage: dotnet run --project CsticExample -- PORT
if (args.Length != 1)
{
    // Exactly one argument, the port name, is accepted; anything else prints usage and exits with
    // code 1.
    Console.WriteLine("Usage: CsticExample PORT");
    return 1;
}

// The using declaration disposes the sensor when the program ends, also when a read throws. 4800
// baud is the rate the calibration app connects with.
using var cstic = new CStic(new SerialParameters { PortCom = args[0], Baudrate = 4800 });
cstic.OpenConnection();

var level = cstic.ReadLevel();
var sensorData = cstic.GetSensorData();
Console.WriteLine($"Level: {level.Level} %");
Console.WriteLine($"Serial number: {level.SerialNumber}");
Console.WriteLine($"Sensor data: length {sensorData.Length} mm, effective length {sensorData.EffectiveLength} mm, "
    + $"capacitance {sensorData.Capacitance} pF, relative permittivity {sensorData.RelativePermitivity}, delta {sensorData.Delta}");
Console.WriteLine($"User string: {cstic.GetString()}");
Console.WriteLine($"Firmware: {cstic.GetFirmwareData()}");
Console.WriteLine($"Current capacity: {cstic.GetCurrentCapacity()} pF");

cstic.CloseConnection();
return 0;
