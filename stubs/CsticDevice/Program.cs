// Starts the CSTIC device stand-in (see CsticDevice.cs) and prints the port name to connect to.
// Usage: dotnet run --project stubs/CsticDevice [measured RCx]
using Zenvabex.Stubs;

using var device = new CsticDevice(args.Length > 0 ? ushort.Parse(args[0]) : (ushort)15000);
Console.WriteLine($"CSTIC stand-in, serial number {CsticDevice.SerialNumber}, on {device.PortName}; Ctrl+C stops it.");
Thread.Sleep(Timeout.Infinite);
