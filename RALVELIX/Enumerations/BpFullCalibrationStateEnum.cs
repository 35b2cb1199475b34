/*
 * Full-calibration outcome states; Normal is zero, so it is the default.
 */
namespace RALVELIX.Enumerations;

public enum BpFullCalibrationStateEnum
{
    Normal,
    Error,
    Success
}
