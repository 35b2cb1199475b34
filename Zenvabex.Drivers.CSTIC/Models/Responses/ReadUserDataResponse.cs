/*
 * Holds a decoded "RS" reply: the fixed code, the value, serial number and checksum fields, and
 * the user text.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ReadUserDataResponse
    {
        public string Code { get; } = "RS";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }

        public string UserData { get; set; }
    }
}
