using System;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;

namespace Zenvabex.Drivers.CSTIC.Models.Commands
{
    public class SetHighUserReferenceCommand : ICommand
    {
        public string Code { get; } = "SH";

        public ushort Value { get; } = 0x03E8;

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }

        public byte[] GetRawCommand()
        {
            // Fixed 8-byte frame: two ASCII code bytes, then value, serial number and checksum,
            // each high byte first.
            var raw = new byte[8];

            //add ascii code
            Buffer.BlockCopy(Encoding.ASCII.GetBytes(Code), 0, raw, 0, 2);
            var index = 2;

            //add value (16 bits, split to two bytes)
            raw.SetValue((byte)(Value / 256), index++);
            raw.SetValue((byte)(Value % 256), index++);

            //add serial number (16 bits, split to two bytes)
            raw.SetValue((byte)(SerialNumber / 256), index++);
            raw.SetValue((byte)(SerialNumber % 256), index++);

            // Bytes 6 and 7 are still zero here, so the checksum must be taken before they are
            // written.
            var checksum = ChecksumHelper.ComputeChecksum(raw);

            // add checksum (16 bits, split to two bytes)
            raw.SetValue((byte)(checksum / 256), index++);
            raw.SetValue((byte)(checksum % 256), index++);

            return raw;
        }
    }
}
