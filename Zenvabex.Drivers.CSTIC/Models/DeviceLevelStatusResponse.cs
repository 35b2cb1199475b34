namespace Zenvabex.Drivers.CSTIC.Models
{
    /// <summary>
    /// Contains the device level status.
    /// </summary>
    public class DeviceLevelStatusResponse
    {
        /// <summary>
        /// Gets the command code.
        /// </summary>
        public string Code { get; } = "RL";

        /// <summary>
        /// Gets or sets the level value (cylinder level in %).
        /// </summary>
        public decimal Level { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public ushort SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the message checksum
        /// </summary>
        public ushort Checksum { get; set; }
    }
}
