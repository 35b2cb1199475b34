/*
 * Holds a decoded "SH" reply: the fixed code plus value, serial number and checksum fields.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class SetHighUserReferenceResponse
    {
        public string Code { get; } = "SH";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
