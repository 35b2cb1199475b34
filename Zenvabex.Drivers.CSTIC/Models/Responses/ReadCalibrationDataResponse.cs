/*
 * Holds a decoded "RM" reply with frame fields and calibration readings. "RM" is also the code of
 * ReadSettingsDataResponse and ReadCalibrationMemorySectionResponse, so the code alone cannot tell
 * these replies apart. Their commands differ only by address: 0x5500 here and 0 for settings.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ReadCalibrationDataResponse
    {
        public string Code { get; } = "RM";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }

        public ushort EmptyLevelOEMRCx { get; set; }

        public ushort FullLevelOEMRCx { get; set; }

        public ushort LowCalibrationCapacity { get; set; }

        public ushort LowCalibrationCapacityRCx { get; set; }

        public ushort HighCalibrationCapacity { get; set; }

        public ushort HighCalibrationCapacityRCx { get; set; }

        public ushort EmptyLevelRCx { get; set; }

        public ushort FullLevelRCx { get; set; }

        public ushort EmptyLevelUserRCx { get; set; }

        public ushort FullLevelUserRCx { get; set; }
    }
}
