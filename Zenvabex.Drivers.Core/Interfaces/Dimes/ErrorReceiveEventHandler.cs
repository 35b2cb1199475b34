/*
 * Callback shape for passing an exception from a sender to listeners.
 */
using System;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public delegate void ErrorReceive(object sender, Exception exception);
}
