/*
 * Builds the 46-byte "WS" frame for a caller string. It holds the code, the string padded to 40
 * ASCII bytes, the serial number high and low, and the checksum over everything before it.
 */
using System;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;

namespace Zenvabex.Drivers.CSTIC.Models.Commands
{
    public class WriteStringCommand : ICommand
    {
        public string Code { get; } = "WS";

        public string String { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
        
        public byte[] GetRawCommand()
        {
            // Longer strings are rejected rather than truncated, so the fixed 40-byte field never
            // overflows.
            if (String.Length > 40)
                throw new ArgumentException("Write string command generation - String cannot exceed 40 characters");

            var raw = new byte[46];

            //add ascii code
            Buffer.BlockCopy(Encoding.ASCII.GetBytes(Code), 0, raw, 0, 2);
            var index = 2;

            //add value
            for(var i = 0; i < 40; i++)
            {
                // Positions past the string's end are filled with zero bytes. Example: "AB"
                // produces 0x41, 0x42 followed by 38 zeros, and non-ASCII characters are written
                // as '?'.
                if (i < String.Length)
                    raw.SetValue(Encoding.ASCII.GetBytes(String.Substring(i, 1))[0], index++);
                // add 0 if less than 40 characters
                else
                    raw.SetValue(Convert.ToByte(0), index++);
            }
         
            //add serial number (16 bits, split to two bytes)
            raw.SetValue((byte)(SerialNumber / 256), index++);
            raw.SetValue((byte)(SerialNumber % 256), index++);

            var checksum = ChecksumHelper.ComputeChecksum(raw);

            // add checksum (16 bits, split to two bytes)
            raw.SetValue((byte)(checksum / 256), index++);
            raw.SetValue((byte)(checksum % 256), index++);

            return raw;
        }
    }
}
