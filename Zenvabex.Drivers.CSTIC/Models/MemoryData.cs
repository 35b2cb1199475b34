namespace Zenvabex.Drivers.CSTIC.Models
{
    /// <summary>
    /// Contains all the values of the memory data relevant for the level reading
    /// </summary>
    public class MemoryData
    {
        /// <summary>
        /// Gets or sets the approximately calculated length low
        /// </summary>
        public ushort CapLow { get; set; }

        /// <summary>
        /// Gets or sets the actually measured C-ratio
        /// </summary>
        public ushort ActRCXLow { get; set; }

        /// <summary>
        /// Gets or sets the approximately calculated length high
        /// </summary>
        public ushort CapHigh { get; set; }

        /// <summary>
        /// Gets or sets the actually measured C-ratio
        /// </summary>
        public ushort ActRCXHigh { get; set; }

        /// <summary>
        /// Gets or sets the high measured C-ratio
        /// </summary>
        public ushort ActRCHigh { get; set; }

        /// <summary>
        /// Gets or sets the low measured C-ratio
        /// </summary>
        public ushort ActRCLow { get; set; }
    }
}
