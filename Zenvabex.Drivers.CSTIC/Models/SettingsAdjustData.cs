namespace Zenvabex.Drivers.CSTIC.Models
{
    /// <summary>
    /// Contains settings adjust command data
    /// </summary>
    public class SettingsAdjustData
    {
        /// <summary>
        /// Gets or sets the number of adjustments.
        /// </summary>
        public int NumberOfAdjustments { get; set; }

        /// <summary>
        /// Gets or sets the total number of advanced settings bits currently set.
        /// </summary>
        public int NumberOfAdvancedSettings { get; set; }
    }
}
