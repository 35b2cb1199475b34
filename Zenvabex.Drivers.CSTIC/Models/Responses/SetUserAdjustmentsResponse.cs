/*
 * Holds a decoded "SU" reply: the fixed code plus value, serial number and checksum fields.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class SetUserAdjustmentsResponse
    {
        public string Code { get; } = "SU";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
