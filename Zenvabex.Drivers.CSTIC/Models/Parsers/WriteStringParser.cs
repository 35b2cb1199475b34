using System;
using System.Collections.Generic;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;
using Zenvabex.Drivers.CSTIC.Models.Responses;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the sending back string message by TIC
    /// </summary>
    public class WriteStringParser
    {
        /// <summary>
        /// Parses the array of bytes received from TIC
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from TIC to be parsed</param>
        public WriteStringResponse Parse(List<byte> rawBytes)
        {
            var message = new WriteStringResponse();

            // This is a single 46-byte frame with no command mirror in front of it.
            if (rawBytes.Count != 46)
            {
                throw new Exception("Write word parser - Parsing failed, one is expecting 46 bytes for the parsing");
            }

            if (Encoding.ASCII.GetString(new byte[] { rawBytes[0], rawBytes[1] }) != message.Code)
            {
                throw new Exception("Write word parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");
            }

            bool checksumOk = ChecksumHelper.CheckChecksum(rawBytes);

            if (!checksumOk)
            {
                throw new Exception("Write word parser - Parsing failed, bad command mirror checksum");
            }

            // The serial number and checksum come from the last four bytes, which at the fixed
            // length are bytes 42-45. Bytes 2-41 are not decoded.
            message.SerialNumber = (ushort)((256 * rawBytes[rawBytes.Count - 4]) + rawBytes[rawBytes.Count - 3]);
            message.Checksum = (ushort)((256 * rawBytes[rawBytes.Count - 2]) + rawBytes[rawBytes.Count - 1]);

            return message;
        }
    }
}
