/*
 * Holds a decoded "SL" reply: the fixed code plus value, serial number and checksum fields.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class SetLowUserReferenceResponse
    {
        public string Code { get; } = "SL";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
