/*
 * Holds a decoded "RA" reply: the fixed code, the frame's value, serial number and checksum, and
 * one ActRCX reading.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ReadActualCRatioResponse
    {
        public string Code { get; } = "RA";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }

        public ushort ActRCX { get; set; }
    }
}
