/*
 * A command has a text code, a settable serial number and checksum, and a raw byte form.
 */
using System;

namespace Zenvabex.Drivers.CSTIC.Models.Commands
{
    public interface ICommand
    {
        String Code { get; }
        ushort SerialNumber { get; set; }
        ushort Checksum { get; set; }
        byte[] GetRawCommand();
    }
}
