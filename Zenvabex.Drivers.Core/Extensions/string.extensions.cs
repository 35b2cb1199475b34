/*
 * String helpers for message formatting, trimming and a one-byte XOR checksum. GetChecksum strips
 * each listed character and ASCII-encodes the rest. CalculateChecksum8 then folds those bytes with
 * XOR, and the result comes back as two uppercase hex digits.
 */
using System;
using System.Text;

namespace Zenvabex.Drivers.Core.Extensions
{
    public static class StringExtensions
    {
        public static string ToMessage(this string stringValue, params string[] args)
        {
            stringValue.AssertIsNotNullOrEmpty(nameof(stringValue));
            return string.Format(stringValue, args);
        }

        public static string TrimNewLine(this string stringValue)
        {
            // Trim removes all leading and trailing whitespace, not only newlines; null and empty
            // strings pass through unchanged.
            return (string.IsNullOrEmpty(stringValue) ? stringValue : stringValue.Trim());
        }

        public static string GetChecksum(this string payload, char[] charsToEscape = null)
        {
            string result = payload;
            if (string.IsNullOrEmpty(payload)) throw new ArgumentNullException(nameof(payload), "Supplied payload cannot be null or empty for checksum calculation");
            if (charsToEscape != null && charsToEscape.Length > 0)
            {
                foreach (var charToEscape in charsToEscape)
                {
                    result = result.Replace(charToEscape.ToString(), "");
                }
            }

            // For example, "AB" gives 0x41 ^ 0x42 = 0x03, returned as "03". Non-ASCII characters
            // encode as '?' before folding. If every character is stripped, the empty byte array
            // yields "00".
            return CalculateChecksum8(Encoding.ASCII.GetBytes(result)).ToString("x2").ToUpperInvariant();
        }

        private static byte CalculateChecksum8(byte[] byteData)
        {
            byte result = 0;
            for (int i = 0; i < byteData.Length; i++)
            {
                result ^= byteData[i];
            }
            return result;
        }

    }
}
