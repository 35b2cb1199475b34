/*
 * Holds a decoded "RM" reply at address 0, with the frame fields and two integer counts. The code
 * is shared with both calibration responses.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ReadSettingsDataResponse
    {
        public string Code { get; } = "RM";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }

        public int NumberOfAdjustments { get; set; }

        public int NumberOfAdvancedSettings { get; set; }
    }
}
