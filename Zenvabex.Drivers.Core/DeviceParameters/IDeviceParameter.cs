/*
 * Contract for a named, untyped parameter value tagged with its input or output direction.
 */
using Zenvabex.Drivers.Core.Interfaces;
using System;

namespace Zenvabex.Drivers.Core.DeviceParameters
{
    public interface IDeviceParameter
    {
        ParameterType ParameterType { get; set; }
        string Name { get; set; }
        Object Value { get; set; }
    }
}
