/*
 * Holds a named, untyped value along with its direction. The name-only constructor leaves
 * ParameterType at Input, the enum's zero value, and leaves Value null. The copy constructor takes
 * all three properties and shares the same Value object. It throws ArgumentNullException when the
 * source is null.
 */
using Zenvabex.Drivers.Core.Interfaces;
using System;

namespace Zenvabex.Drivers.Core.DeviceParameters
{
    public class DeviceParameter : IDeviceParameter
    {
        public ParameterType ParameterType { get; set; }

        public string Name { get; set; }
        public Object Value { get; set; }

        public DeviceParameter(string name)
        {
            Name = name;
        }

        public DeviceParameter(DeviceParameter deviceParameter)
        {
            if (deviceParameter == null) throw new ArgumentNullException(nameof(deviceParameter));
            ParameterType = deviceParameter.ParameterType;
            Name = deviceParameter.Name;
            Value = deviceParameter.Value;
        }
    }
}
