using System;
using System.Collections.Generic;
using Zenvabex.Drivers.CSTIC.Helpers;
using Zenvabex.Drivers.CSTIC.Models.Responses;
using System.Text;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the sending back write address message by TIC
    /// </summary>
    public class SetWriteAddressParser
    {
        /// <summary>
        /// Parses the array of bytes received from TIC
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from TIC to be parsed</param>
        public SetWriteAddressResponse Parse(List<byte> rawBytes)
        {
            var message = new SetWriteAddressResponse();

            // The reply is a single 8-byte command mirror with no data frame, and any other length
            // throws.
            if (rawBytes.Count != 8)
            {
                throw new Exception("Set write address parser - Parsing failed, one is expecting 8 bytes for the parsing");
            }

            // Mirror of the command data is the first message of 8 bytes
            List<byte> firstMessageBytes = rawBytes.GetRange(0, 8);

            if (Encoding.ASCII.GetString(new byte[] { firstMessageBytes[0], firstMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Set write address parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");
            }

            // A failed check throws a plain Exception, so callers can tell failure kinds apart
            // only by the message.
            bool checksumOk = ChecksumHelper.CheckChecksum(firstMessageBytes);

            if (!checksumOk)
            {
                throw new Exception("Set write address parser - Parsing failed, bad command mirror checksum");
            }

            // Bytes 2-3 hold the address high byte first, so 0x12, 0x34 give 4660.
            message.Address = (ushort)((firstMessageBytes[2] * 256) + firstMessageBytes[3]);
            message.SerialNumber = (ushort)((256 * firstMessageBytes[4]) + firstMessageBytes[5]);
            message.Checksum = (ushort)((256 * firstMessageBytes[6]) + firstMessageBytes[7]);

            return message;
        }
    }
}
