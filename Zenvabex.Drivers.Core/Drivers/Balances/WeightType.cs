/*
 * Names the weight readings a balance can be asked for through ReadWeightByType.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum WeightType
    {
        SETPOINT1
        , SETPOINT2
        , SETPOINT3
        , SETPOINT4
        , SETPOINT5
        , GROSS
        , NET
        , GROSS_PEAK
    }
}
