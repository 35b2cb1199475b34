/*
 * Validates the 54-byte firmware data reply and turns its text part into a string. The reply is
 * split into an 8-byte command mirror and a 46-byte data block. Each part must start with the
 * response's two-letter ASCII Code and pass ChecksumHelper.CheckChecksum, or an Exception is
 * thrown. Value, SerialNumber and Checksum are decoded from the mirror, and FirmwareData is the
 * ASCII text that starts at the third byte of the data block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the reading firmware data message.
    /// </summary>
    public class ReadFirmwareDataParser
    {
        /// <summary>
        /// Parses the array of bytes received from TIC.
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from TIC to be parsed.</param>
        public Responses.ReadFirmwareDataResponse Parse(List<byte> rawBytes)
        {
            var message = new Responses.ReadFirmwareDataResponse();

            // 54 is the 8-byte mirror plus the 46-byte data block; checking it first keeps the
            // fixed GetRange calls in bounds.
            if (rawBytes.Count != 54)
            {
                throw new Exception("Firmware data parser - Parsing failed, one is expecting 54 bytes for the parsing");
            }

            // Mirror of the command data is the first message of 8 bytes
            List<byte> firstMessageBytes = rawBytes.GetRange(0, 8);

            if (Encoding.ASCII.GetString(new byte[] { firstMessageBytes[0], firstMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Firmware data parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");
            }

            bool checksumOk = ChecksumHelper.CheckChecksum(firstMessageBytes);

            if (!checksumOk)
            {
                throw new Exception("Firmware data parser - Parsing failed, bad command mirror checksum");
            }

            message.Value = (ushort)((firstMessageBytes[2] * 256) + firstMessageBytes[3]);
            message.SerialNumber = (ushort)((256 * firstMessageBytes[4]) + firstMessageBytes[5]);
            message.Checksum = (ushort)((256 * firstMessageBytes[6]) + firstMessageBytes[7]);

            List<byte> secondMessageBytes = rawBytes.GetRange(8, 46);

            if (Encoding.ASCII.GetString(new byte[] { secondMessageBytes[0], secondMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Firmware data parser - Parsing failed, the first two bytes do not correspond to the command code");
            }

            checksumOk = ChecksumHelper.CheckChecksum(secondMessageBytes);
            if (!checksumOk)
            {
                throw new Exception("Firmware data parser - Parsing faild, bad sensor data message checksum");
            }

            // Tansmitter firmware data is read from third byte until empty (zero ASCII) byte
            var firmwareDataList = secondMessageBytes.GetRange(2, secondMessageBytes.Count - 2);
            // The text ends at the first zero byte, which is not included; a zero right at the
            // start gives an empty string.
            int emptyByteIndex = firmwareDataList.IndexOf(0);
            if (emptyByteIndex >= 0)
            {
                firmwareDataList = firmwareDataList.GetRange(0, emptyByteIndex);
            }
            else
            {
                // With no zero byte, 43 of the 44 bytes after the code are kept, so the last byte
                // of the data block is never part of the text.
                firmwareDataList = firmwareDataList.GetRange(0, 43);
            }

            // Encoding.ASCII turns any byte above 127 into a replacement character instead of
            // throwing.
            message.FirmwareData = Encoding.ASCII.GetString(firmwareDataList.ToArray(), 0, firmwareDataList.Count);

            return message;
        }
    }
}
