/*
 * Ping returns a nullable DateTime, so callers must handle null.
 */
using System;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ISupportPing
    {
        DateTime? Ping();
    }
}
