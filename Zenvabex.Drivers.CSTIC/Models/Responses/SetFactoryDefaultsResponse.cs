/*
 * Holds a decoded "SD" reply: the fixed code plus value, serial number and checksum fields.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class SetFactoryDefaultsResponse
    {
        public string Code { get; } = "SD";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
