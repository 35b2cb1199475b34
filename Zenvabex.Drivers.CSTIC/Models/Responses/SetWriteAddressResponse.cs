/*
 * Holds a decoded "WM" reply: the fixed code, the echoed address, the serial number and the
 * checksum.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class SetWriteAddressResponse
    {
        public string Code { get; } = "WM";

        public ushort Address { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
