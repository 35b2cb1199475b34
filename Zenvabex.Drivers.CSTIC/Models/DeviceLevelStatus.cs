namespace Zenvabex.Drivers.CSTIC.Models
{
    /// <summary>
    /// Contains the device level status.
    /// </summary>
    public class DeviceLevelStatus
    {
        /// <summary>
        /// Gets or sets the level value (cylinder level in %).
        /// </summary>
        public decimal Level { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public ushort SerialNumber { get; set; }
    }
}
