using System;
using System.Collections.Generic;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the device level status formatted message
    /// </summary>
    public class DeviceLevelStatusParser
    {
        /// <summary>
        /// Parses the array of bytes received from TIC
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from TIC to be parsed</param>
        public DeviceLevelStatusResponse Parse(List<byte> rawBytes)
        {
            var message = new DeviceLevelStatusResponse();

            // The frame is exactly 8 bytes: a 2-byte code, then level, serial number and checksum
            // as big-endian 16-bit words. Checking the length first keeps the indexing below in
            // range.
            if (rawBytes.Count != 8)
            {
                throw new Exception("Device level status parser - Parsing failed, one is expecting 8 bytes for the parsing");
            }

            if (Encoding.ASCII.GetString(new byte[] { rawBytes[0], rawBytes[1] }) != message.Code)
            {
                throw new Exception("Device level status parser - Parsing failed, the first two bytes do not correspond to the command code");
            }

            bool checksumOk = ChecksumHelper.CheckChecksum(rawBytes);

            if (!checksumOk)
            {
                throw new Exception("Device level status parser - Parsing failed, bad checksum");
            }

            // The raw value is in tenths of a percent. Bytes 0x02, 0x1C give 540, so Level is
            // 54.0.
            message.Level = ((decimal)((256 * rawBytes[2]) + rawBytes[3])) / 10;
            message.SerialNumber = (ushort)((256 * rawBytes[4]) + rawBytes[5]);
            message.Checksum = (ushort)((256 * rawBytes[6]) + rawBytes[7]);

            return message;
        }
    }
}
