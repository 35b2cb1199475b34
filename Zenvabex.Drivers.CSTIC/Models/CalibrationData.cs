namespace Zenvabex.Drivers.CSTIC.Models
{
    /// <summary>
    /// Contains all the values of the calibration data relevant for the level reading
    /// </summary>
    public class CalibrationData
    {
        /// <summary>
        /// Gets or sets the approximately calculated length low
        /// </summary>
        public ushort LowCalibrationCapacity { get; set; }

        /// <summary>
        /// Gets or sets the actually measured C-ratio
        /// </summary>
        public ushort LowCalibrationCapacityRCx { get; set; }

        /// <summary>
        /// Gets or sets the approximately calculated length high
        /// </summary>
        public ushort HighCalibrationCapacity { get; set; }

        /// <summary>
        /// Gets or sets the actually measured C-ratio
        /// </summary>
        public ushort HighCalibrationCapacityRCx { get; set; }

        /// <summary>
        /// Gets or sets the factory calibration empty level RCx reference
        /// </summary>
        public ushort EmptyLevelRCx { get; set; }

        /// <summary>
        /// Gets or sets the factory calibration full level RCx reference
        /// </summary>
        public ushort FullLevelRCx { get; set; }

        /// <summary>
        /// Gets or sets the current in use empty level RCx reference
        /// </summary>
        public ushort EmptyLevelUserRCx { get; set; }

        /// <summary>
        /// Gets or sets the current in use full level RCx reference
        /// </summary>
        public ushort FullLevelUserRCx { get; set; }

        /// <summary>
        /// Gets or sets the OEM calibration empty level RCx reference
        /// </summary>
        public ushort EmptyLevelOEMRCx { get; set; }

        /// <summary>
        /// Gets or sets the OEM calibration full level RCx reference
        /// </summary>
        public ushort FullLevelOEMRCx { get; set; }
    }
}
