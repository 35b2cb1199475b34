/*
 * Tag reader contract: byte commands go out through SendCmd, results arrive as ReaderResponse via
 * ValueReceived and failures via ErrorReceived. CmdRead and StartFrame expose byte sequences.
 */
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;
using Zenvabex.Drivers.Core.Model;
using System.Collections.Generic;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public delegate void ValueReceive(object sender, ReaderResponse response);

    public interface ITagReader : IConnection
    {
        event ValueReceive ValueReceived;

        event ErrorReceive ErrorReceived;

        void SendCmd(List<byte> bytes);

        List<byte> CmdRead { get; }

        List<byte> StartFrame { get; }
    }
}
