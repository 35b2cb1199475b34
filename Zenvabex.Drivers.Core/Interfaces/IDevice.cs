/*
 * Device identity by DeviceType, plus events carrying text sent to and received from the device.
 */
using Zenvabex.Drivers.Core.Model;
using System;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IDevice
    {
        DeviceType DeviceType { get; }

        event EventHandler<string> OnDataSent;

        event EventHandler<string> OnDataReceived;
    }
}
