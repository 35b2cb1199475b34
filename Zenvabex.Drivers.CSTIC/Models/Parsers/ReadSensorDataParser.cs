/*
 * Validates the 54-byte sensor data reply, keeps its text part and breaks that text into numeric
 * sensor values. It first runs the usual checks on the 8-byte mirror and the 46-byte data block:
 * command code and checksum on each, with an Exception on failure. The ASCII text from the third
 * byte of the data block up to the first zero byte becomes RawSensorData. A regular expression
 * then pulls out Length, EffectiveLength, Capacitance, RelativePermitivity and Delta. The text
 * must match exactly once, but a value that fails to convert is skipped without aborting the
 * parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Zenvabex.Drivers.CSTIC.Helpers;
using Zenvabex.Drivers.CSTIC.Models.Responses;

namespace Zenvabex.Drivers.CSTIC.Models.Parsers
{
    /// <summary>
    /// Parser for the reading data message
    /// </summary>
    public class ReadSensorDataParser
    {
        /// <summary>
        /// Parses the array of bytes received from TIC
        /// </summary>
        /// <param name="rawBytes">Raw bytes received from TIC to be parsed</param>
        public ReadSensorDataResponse Parse(List<byte> rawBytes)
        {
            ReadSensorDataResponse message = new ReadSensorDataResponse();

            // Rejecting any other length first keeps the fixed offsets of both GetRange calls
            // inside the list.
            if (rawBytes.Count != 54)
            {
                throw new Exception("Sensor data parser - Parsing failed, one is expecting 54 bytes for the parsing");
            }

            // Mirror of the command data is the first message of 8 bytes
            List<byte> firstMessageBytes = rawBytes.GetRange(0, 8);

            if (Encoding.ASCII.GetString(new byte[] { firstMessageBytes[0], firstMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Sensor data parser - Parsing failed, the first two bytes of the command mirror do not correspond to the command code");
            }

            bool checksumOk = ChecksumHelper.CheckChecksum(firstMessageBytes);

            if (!checksumOk)
            {
                throw new Exception("Sensor data parser - Parsing failed, bad command mirror checksum");
            }

            message.Value = (ushort)((firstMessageBytes[2] * 256) + firstMessageBytes[3]);
            message.SerialNumber = (ushort)((256 * firstMessageBytes[4]) + firstMessageBytes[5]);
            message.Checksum = (ushort)((256 * firstMessageBytes[6]) + firstMessageBytes[7]);

            List<byte> secondMessageBytes = rawBytes.GetRange(8, 46);

            if (Encoding.ASCII.GetString(new byte[] { secondMessageBytes[0], secondMessageBytes[1] }) != message.Code)
            {
                throw new Exception("Sensor data parser - Parsing failed, the first two bytes do not correspond to the command code");
            }

            checksumOk = ChecksumHelper.CheckChecksum(secondMessageBytes);
            if (!checksumOk)
            {
                throw new Exception("Sensor data parser - Parsing faild, bad sensor data message checksum");
            }

            // Sensor data string is read from third byte until end of sensor data string
            var sensorDataStringList = secondMessageBytes.GetRange(2, secondMessageBytes.Count - 2);
            // The zero byte ends the text and is not kept. Without one, 43 of the 44 bytes after
            // the code are used, leaving out the block's last byte.
            var emptyByteIndex = sensorDataStringList.IndexOf(0);
            if (emptyByteIndex >= 0)
            {
                sensorDataStringList = sensorDataStringList.GetRange(0, emptyByteIndex);
            }
            else
            {
                sensorDataStringList = sensorDataStringList.GetRange(0, 43);
            }

            // Get raw sensor data string
            message.RawSensorData = Encoding.ASCII.GetString(sensorDataStringList.ToArray(), 0, sensorDataStringList.Count);

            // Parse sensor data string
            var regex = new System.Text.RegularExpressions.Regex(@"Lt=(?<Length>\d+) Leff=(?<EffectiveLength>\d+) Cs=(?<Capacitance>\d+([\.,]\d+)?)pF Er=(?<RelativePermitivity>\d+([\.,]\d+)?) D=(?<Delta>\d+([\.,]\d+)?).*");

            // Test if match is found and is unique
            var match = regex.Matches(message.RawSensorData);
            // Zero matches, or more than one, throws. The pattern follows the text produced by
            // SensorData.GetSerializedSensorData, and its trailing .* swallows the rest of the
            // line, so extra text after Delta does not create a second match. For example "Lt=500
            // Leff=480 Cs=12,5pF Er=1.8 D=3" yields 500, 480, 12.5, 1.8 and 3.
            if (match.Count == 1)
            {
                // Each field is converted in its own try block. A failure, such as an int overflow
                // from a very long digit run, leaves only that property at its prior value while
                // the others are still set.
                try
                {
                    message.Length = int.Parse(match[0].Groups["Length"].Value, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }

                try
                {
                    message.EffectiveLength = int.Parse(match[0].Groups["EffectiveLength"].Value, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }

                try
                {
                    // The invariant culture treats a comma as a group separator, so "12,5" would
                    // read as 125; after swapping the comma for a dot it reads as 12.5.
                    message.Capacitance = decimal.Parse(match[0].Groups["Capacitance"].Value.Replace(",", "."), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }

                try
                {
                    message.RelativePermitivity = decimal.Parse(match[0].Groups["RelativePermitivity"].Value.Replace(",", "."), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }

                try
                {
                    message.Delta = decimal.Parse(match[0].Groups["Delta"].Value.Replace(",", "."), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                throw new Exception("Sensor data parser - Parsing faild, impossible to parse sensor data string. Review format");
            }

            return message;
        }
    }
}
