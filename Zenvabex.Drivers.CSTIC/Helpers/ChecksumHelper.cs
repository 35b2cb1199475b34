/*
 * Computes and verifies the 16-bit checksum that the command builders append and that
 * WriteWordParser checks. The checksum is the sum of all bytes, wrapped to 16 bits, then negated
 * in two's complement. Each operation has a List<byte> overload and a byte[] overload with the
 * same logic. Verification takes the last two bytes as the stored checksum, recomputes it over the
 * rest and compares the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenvabex.Drivers.CSTIC.Helpers
{
    public static class ChecksumHelper
    {
        /// <summary>
        /// Adds every byte into a ushort that wraps past 65535, then negates it, so the byte sum
        /// plus the checksum is 0 modulo 65536.
        /// </summary>
        public static ushort ComputeChecksum(List<byte> rawMessageWithoutChecksum)
        {
            if (rawMessageWithoutChecksum.Count == 0)
                throw new Exception("Message should be at least one byte long to compute a checksum");

            ushort checksum = 0;

            //sum bytes
            for (var i = 0; i < rawMessageWithoutChecksum.Count; i++)
            {
                checksum += rawMessageWithoutChecksum[i];
            }

            //take negative, add one, return 2 bytes
            checksum = (ushort)((~checksum) + 1);
            // Example: bytes 0x52, 0x41, 0x00, 0x00, 0x00, 0x01 sum to 0x0094, and ~0x0094 + 1
            // truncated to 16 bits gives 0xFF6C. A sum of zero yields 0.
            return checksum;
        }

        public static ushort ComputeChecksum(byte[] rawMessageWithoutChecksum)
        {
            if (rawMessageWithoutChecksum.Length == 0)
                throw new Exception("Message should be at least one byte long to compute a checksum");

            ushort checksum = 0;

            //sum bytes
            for (var i = 0; i < rawMessageWithoutChecksum.Length; i++)
            {
                checksum += rawMessageWithoutChecksum[i];
            }

            //invert, add one
            checksum = (ushort)((~checksum) + 1);
            return checksum;
        }

        /// <summary>
        /// The stored checksum is read high byte first from the final two bytes and compared with
        /// the checksum of every byte before them.
        /// </summary>
        public static bool CheckChecksum(List<byte> rawMessageWithChecksum)
        {
            // At least three bytes are required so one payload byte remains, because
            // ComputeChecksum throws on empty input.
            if (rawMessageWithChecksum.Count < 3)
                throw new Exception("Message should be at least 3 bytes long to verify a checksum");

            var checksumPosition = rawMessageWithChecksum.Count - 1;
            var firstChecksumBytePosition = rawMessageWithChecksum.Count - 2;
            var checksum = (ushort)((rawMessageWithChecksum[firstChecksumBytePosition] * 256) + rawMessageWithChecksum[checksumPosition]);

            var computedChecksum = ComputeChecksum(rawMessageWithChecksum.GetRange(0, rawMessageWithChecksum.Count - 2));

            return (computedChecksum == checksum);
        }

        public static bool CheckChecksum(byte[] rawMessageWithChecksum)
        {
            if (rawMessageWithChecksum.Length < 3)
                throw new Exception("Message should be at least 3 bytes long to verify a checksum");

            var checksumPosition = rawMessageWithChecksum.Length - 1;
            var firstChecksumBytePosition = rawMessageWithChecksum.Length - 2;
            var checksum = (ushort)((rawMessageWithChecksum[firstChecksumBytePosition] * 256) + rawMessageWithChecksum[checksumPosition]);

            var computedChecksum = ComputeChecksum(rawMessageWithChecksum.Take(rawMessageWithChecksum.Length - 2).ToArray());

            return (computedChecksum == checksum);
        }
    }
}
