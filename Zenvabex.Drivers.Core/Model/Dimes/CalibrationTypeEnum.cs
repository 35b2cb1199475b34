/*
 * Calibration kind passed to SaveCalibration; Undefined is the zero value.
 */
namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public enum CalibrationTypeEnum
    {
        Undefined
        , Full
        , Empty
    }
}
