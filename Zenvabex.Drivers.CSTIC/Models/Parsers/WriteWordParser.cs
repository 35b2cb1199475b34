/*
 * Decodes a 16-byte reply to a write-word command made of two 8-byte frames, laid out like the
 * frame WriteWordCommand builds. Each frame has two ASCII code bytes, a 16-bit word, a 16-bit
 * serial number and a checksum. Both frames must start with "WW" and pass
 * ChecksumHelper.CheckChecksum, and any mismatch throws a plain Exception.
 */
using Zenvabex.Drivers.CSTIC.Helpers;
using Zenvabex.Drivers.CSTIC.Models.Responses;
using System;
using System.Collections.Generic;
using System.Text;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    public class WriteWordParser
    {
        public WriteWordResponse Parse(List<byte> rawBytes)
        {
            var response = new WriteWordResponse();

            if (rawBytes.Count != 16)
                throw new Exception("Write word parser - Parsing failed, one is expecting 16 bytes for the parsing");

            // Command string mirror
            var firstBytes = rawBytes.GetRange(index: 0, count: 8);

            // finds out command code
            var code = Encoding.ASCII.GetString(new byte[2] { firstBytes[0], firstBytes[1] });
            // The code and checksum are checked before any field is read, so a malformed first
            // frame throws instead of returning wrong values.
            if (code != response.Code)
                throw new Exception("Write word parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");

            // check out checksum
            var checksumCheck = ChecksumHelper.CheckChecksum(firstBytes);
            if (!checksumCheck)
                throw new Exception("Write word parser - Parsing failed, bad command mirror checksum");

            // commands word, serial number & checksum
            response.Word = (ushort)(256 * firstBytes[2] + firstBytes[3]);
            response.SerialNumber = (ushort)(256 * firstBytes[4] + firstBytes[5]);
            response.Checksum = (ushort)(256 * firstBytes[6] + firstBytes[7]);


            // Sensor response string mirror
            var secondBytes = rawBytes.GetRange(index: 8, count: 8);

            // finds out command code
            code = Encoding.ASCII.GetString(new byte[2] { secondBytes[0], secondBytes[1] });
            // The second frame must carry the same "WW" code and a valid checksum of its own.
            if (code != response.Code)
                throw new Exception("Write word parser - Parsing failed, the first two bytes of the response do not correspond to the command code");

            // check out checksum
            checksumCheck = ChecksumHelper.CheckChecksum(secondBytes);
            if (!checksumCheck)
                throw new Exception("Write word parser - Parsing failed, bad command mirror checksum");

            return response;
        }
    }
}
