/*
 * Holds a decoded "RM" reply with ten calibration values plus serial number and checksum. The code
 * is shared with the calibration and settings responses, and ReadCalibrationMemorySectionCommand
 * sends the same address, 0x5500, as ReadCalibrationDataCommand.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ReadCalibrationMemorySectionResponse
    {
        public string Code { get; } = "RM";

        public ushort LowLevelOemRCx { get; set; }

        public ushort HighLevelOemRCx { get; set; }

        public ushort LowLevelUserRCx { get; set; }

        public ushort HighLevelUserRCx { get; set; }

        public ushort CurrentlyInUseLowLevelUserRCx { get; set; }

        public ushort CurrentlyInUseHighLevelUserRCx { get; set; }

        public ushort LowCalibrationCapacity { get; set; }

        public ushort LowCalibrationCapacityRCx { get; set; }

        public ushort HighCalibrationCapacity { get; set; }

        public ushort HighCalibrationCapacityRCx { get; set; }
        
        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; }
    }
}
