/*
 * Validates and decodes the 16-byte reply to the actual C-ratio read. The reply is an 8-byte
 * mirror of the command followed by an 8-byte data message. Each half must start with the two
 * ASCII characters of the response's Code and pass ChecksumHelper.CheckChecksum on its own,
 * otherwise an Exception is thrown and nothing is returned. Value, SerialNumber and Checksum come
 * from the mirror, and ActRCX comes from the data message, all as big-endian 16-bit words.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;
using Zenvabex.Drivers.CSTIC.Models.Responses;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the actual C Ratio formatted message
    /// </summary>
    public class ReadActualCRatioParser
    {
        /// <summary>
        /// Parses the array of bytes received from TIC
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from TIC to be parsed</param>
        public ReadActualCRatioResponse Parse(List<byte> rawBytes)
        {
            var message = new ReadActualCRatioResponse();

            // The length test comes first so that the fixed GetRange and index calls below cannot
            // run past the end of the list.
            if (rawBytes.Count != 16)
            {
                throw new Exception("Actual C Ratio data parser - Parsing failed, one is expecting 16 bytes for the parsing");
            }

            // Mirror of the command data is the first message of 8 bytes
            List<byte> firstMessageBytes = rawBytes.GetRange(0, 8);

            if (Encoding.ASCII.GetString(new byte[] { firstMessageBytes[0], firstMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Actual C Ratio data parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");
            }

            bool checksumOk = ChecksumHelper.CheckChecksum(firstMessageBytes);

            if (!checksumOk)
            {
                throw new Exception("Actual C Ratio data parser - Parsing failed, bad command mirror checksum");
            }

            // High byte times 256 plus low byte: bytes 0x01 and 0x2C give 300.
            message.Value = (ushort)((firstMessageBytes[2] * 256) + firstMessageBytes[3]);
            message.SerialNumber = (ushort)((256 * firstMessageBytes[4]) + firstMessageBytes[5]);
            message.Checksum = (ushort)((256 * firstMessageBytes[6]) + firstMessageBytes[7]);

            // The data message starts right after the mirror, at byte 8, and is also 8 bytes long.
            List<byte> secondMessageBytes = rawBytes.GetRange(8, 8);

            if (Encoding.ASCII.GetString(new byte[] { secondMessageBytes[0], secondMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Actual C Ratio data parser - Parsing failed, the first two bytes do not correspond to the command code");
            }

            checksumOk = ChecksumHelper.CheckChecksum(secondMessageBytes);
            if (!checksumOk)
            {
                throw new Exception("Actual C Ratio data parser - Parsing faild, bad sensor data message checksum");
            }

            // Only bytes 2 and 3 of the data message are decoded; the rest of it is not stored.
            message.ActRCX = (ushort)((secondMessageBytes[2] * 256) + secondMessageBytes[3]);

            return message;
        }
    }
}
