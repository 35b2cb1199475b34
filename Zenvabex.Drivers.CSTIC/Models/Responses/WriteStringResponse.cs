namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    /// <summary>
    /// Holds a decoded "WS" reply: only the fixed code, serial number and checksum, with no data
    /// field.
    /// </summary>
    public class WriteStringResponse
    {
        public string Code { get; } = "WS";

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
