/*
 * Holds a decoded "RF" reply: the fixed code, the value, serial number and checksum fields, and
 * the firmware text.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ReadFirmwareDataResponse
    {
        public string Code { get; } = "RF";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }

        public string FirmwareData { get; set; }
    }
}
