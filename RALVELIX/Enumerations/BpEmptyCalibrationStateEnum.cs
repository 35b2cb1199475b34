/*
 * Empty-calibration outcome states; Normal is zero, so it is the default.
 */
namespace RALVELIX.Enumerations;

public enum BpEmptyCalibrationStateEnum
{
    Normal,
    Error,
    Success
}
