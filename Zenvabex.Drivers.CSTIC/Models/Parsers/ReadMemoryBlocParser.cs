/*
 * Validates the 54-byte memory block reply and decodes its calibration words into a
 * ReadCalibrationMemorySectionResponse. Like the other 54-byte parsers, it splits the input into
 * an 8-byte command mirror and a 46-byte data block. Each part must start with the response's
 * ASCII Code and pass ChecksumHelper.CheckChecksum, and the first failure throws an Exception.
 * Only SerialNumber and Checksum are taken from the mirror; its bytes 2 and 3 are not decoded
 * here. The data block offsets match those read by ReadCalibrationDataParser but are stored under
 * different property names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;
using Zenvabex.Drivers.CSTIC.Models.Responses;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the memory bloc data message.
    /// </summary>
    public class ReadMemoryBlocParser
    {
        /// <summary>
        /// Parses the array of bytes received from PCB.
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from PCB to be parsed.</param>
        public ReadCalibrationMemorySectionResponse Parse(List<byte> rawBytes)
        {
            var message = new ReadCalibrationMemorySectionResponse();

            // Any length other than 54 is rejected here, before the fixed-size GetRange calls.
            if (rawBytes.Count != 54)
            {
                throw new Exception("Read memory bloc parser - Parsing failed, one is expecting 54 bytes for the parsing");
            }

            // Mirror of the command data is the first message of 8 bytes
            List<byte> firstMessageBytes = rawBytes.GetRange(0, 8);

            if (Encoding.ASCII.GetString(new byte[] { firstMessageBytes[0], firstMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Read memory bloc parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");
            }

            bool checksumOk = ChecksumHelper.CheckChecksum(firstMessageBytes);

            if (!checksumOk)
            {
                throw new Exception("Read memory bloc parser - Parsing failed, bad command mirror checksum");
            }

            // Bytes 4 and 5 of the mirror hold the serial number high byte first, so 0x00 and 0x2A
            // give 42.
            message.SerialNumber = (ushort)((256 * firstMessageBytes[4]) + firstMessageBytes[5]);
            message.Checksum = (ushort)((256 * firstMessageBytes[6]) + firstMessageBytes[7]);

            // Offsets below count from the start of this 46-byte block, which begins at byte 8 of
            // rawBytes.
            List<byte> secondMessageBytes = rawBytes.GetRange(8, 46);

            if (Encoding.ASCII.GetString(new byte[] { secondMessageBytes[0], secondMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Read memory bloc parser - Parsing failed, the first two bytes do not correspond to the command code");
            }

            checksumOk = ChecksumHelper.CheckChecksum(secondMessageBytes);
            if (!checksumOk)
            {
                throw new Exception("Read memory bloc parser - Parsing faild, bad sensor data message checksum");
            }

            // OEM calibration data
            message.LowLevelOemRCx = (ushort)(secondMessageBytes[4] * 256 + secondMessageBytes[5]);
            // Each value is big-endian: bytes 0x03 and 0xE8 at offsets 6 and 7 give 1000.
            message.HighLevelOemRCx = (ushort)(secondMessageBytes[6] * 256 + secondMessageBytes[7]);

            // Factory calibration data
            message.LowCalibrationCapacity = (ushort)(secondMessageBytes[8] * 256 + secondMessageBytes[9]);
            message.LowCalibrationCapacityRCx = (ushort)(secondMessageBytes[10] * 256 + secondMessageBytes[11]);
            message.HighCalibrationCapacity = (ushort)(secondMessageBytes[12] * 256 + secondMessageBytes[13]);
            message.HighCalibrationCapacityRCx = (ushort)(secondMessageBytes[14] * 256 + secondMessageBytes[15]);

            // Current in use calibration data
            message.CurrentlyInUseLowLevelUserRCx = (ushort)(secondMessageBytes[20] * 256 + secondMessageBytes[21]);
            // Offsets 16 to 19 of the block are not read. The in-use pair sits at 20 to 23 and the
            // user pair at 24 to 27, which are the last bytes decoded.
            message.CurrentlyInUseHighLevelUserRCx = (ushort)(secondMessageBytes[22] * 256 + secondMessageBytes[23]);
            message.LowLevelUserRCx = (ushort)(secondMessageBytes[24] * 256 + secondMessageBytes[25]);
            message.HighLevelUserRCx = (ushort)(secondMessageBytes[26] * 256 + secondMessageBytes[27]);

            return message;
        }
    }
}
