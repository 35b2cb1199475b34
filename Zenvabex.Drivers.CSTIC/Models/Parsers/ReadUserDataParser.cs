/*
 * Validates the 54-byte user data reply and extracts its text into UserData. The input is an
 * 8-byte command mirror, from which Value, SerialNumber and Checksum are decoded, followed by a
 * 46-byte data block. Both parts must start with the response's ASCII Code and pass
 * ChecksumHelper.CheckChecksum, and the first failing check throws an Exception. The text is read
 * from the third byte of the data block in the same way ReadFirmwareDataParser reads firmware
 * text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the reading user data message.
    /// </summary>
    public class ReadUserDataParser
    {
        /// <summary>
        /// Parses the array of bytes received from TIC.
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from TIC to be parsed.</param>
        public Responses.ReadUserDataResponse Parse(List<byte> rawBytes)
        {
            var message = new Responses.ReadUserDataResponse();

            // Only a reply of exactly 8 plus 46 bytes gets past this check, which the fixed ranges
            // below depend on.
            if (rawBytes.Count != 54)
            {
                throw new Exception("User data parser - Parsing failed, one is expecting 54 bytes for the parsing");
            }

            // Mirror of the command data is the first message of 8 bytes
            List<byte> firstMessageBytes = rawBytes.GetRange(0, 8);

            if (Encoding.ASCII.GetString(new byte[] { firstMessageBytes[0], firstMessageBytes[1] }) != message.Code)
            {
                throw new Exception("User data parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");
            }

            bool checksumOk = ChecksumHelper.CheckChecksum(firstMessageBytes);

            if (!checksumOk)
            {
                throw new Exception("User data parser - Parsing failed, bad command mirror checksum");
            }

            message.Value = (ushort)((firstMessageBytes[2] * 256) + firstMessageBytes[3]);
            message.SerialNumber = (ushort)((256 * firstMessageBytes[4]) + firstMessageBytes[5]);
            message.Checksum = (ushort)((256 * firstMessageBytes[6]) + firstMessageBytes[7]);

            List<byte> secondMessageBytes = rawBytes.GetRange(8, 46);

            if (Encoding.ASCII.GetString(new byte[] { secondMessageBytes[0], secondMessageBytes[1] }) != message.Code)
            {
                throw new Exception("User data parser - Parsing failed, the first two bytes do not correspond to the command code");
            }

            checksumOk = ChecksumHelper.CheckChecksum(secondMessageBytes);

            if (!checksumOk)
            {
                throw new Exception("User data parser - Parsing faild, bad sensor data message checksum");
            }

            // Tranmitter user data is read from third byte until end of user data string
            var userDataList = secondMessageBytes.GetRange(2, secondMessageBytes.Count - 2);
            // Text stops before the first zero byte; a zero as the very first text byte yields an
            // empty string.
            var emptyByteIndex = userDataList.IndexOf(0);
            if (emptyByteIndex >= 0)
            {
                userDataList = userDataList.GetRange(0, emptyByteIndex);
            }
            else
            {
                // With no zero byte the text is capped at 43 bytes, one fewer than the 44
                // available, so the final byte of the data block is left out.
                userDataList = userDataList.GetRange(0, 43);
            }

            // Encoding.ASCII replaces bytes above 127 with a replacement character instead of
            // throwing.
            message.UserData = Encoding.ASCII.GetString(userDataList.ToArray(), 0, userDataList.Count);

            return message;
        }
    }
}
