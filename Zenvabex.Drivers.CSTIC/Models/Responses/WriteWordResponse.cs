namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    /// <summary>
    /// Filled by WriteWordParser from the first 8-byte frame: word, serial number and checksum,
    /// with the code fixed to "WW".
    /// </summary>
    public class WriteWordResponse
    {
        public string Code { get; } = "WW";

        public ushort Word { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
