/*
 * Describes one device command: its text, name, description, editable parameter list and expected
 * result type.
 */
using System;
using System.Collections.Generic;

namespace Zenvabex.Drivers.Core
{
    public interface IDeviceCommand
    {
        string CommandText { get; }
        List<string> CommandParameters { get; set; }
        string CommandName { get; }
        string Description { get; }

        Type ResultType { get; }
    }
}
