namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    /// <summary>
    /// Holds a decoded "WT" reply: only the fixed code, serial number and checksum, with no data
    /// field.
    /// </summary>
    public class WriteSensorDataResponse
    {
        public string Code { get; } = "WT";

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
