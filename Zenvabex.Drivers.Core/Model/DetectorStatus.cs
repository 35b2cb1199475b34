/*
 * States returned by GetStatus. The first five name phases and modes, and the rest name manual and
 * automatic cycle steps, ending with ERROR.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum DetectorStatus
    {
        StartUpPhase,
        ElectronicZeroCalibration,
        OtherCalibration,
        HardVacuumCycle,
        SniffingTestMode,

        //manual & automatic cycle
        INIT,

        ACCL,
        STBY,
        VENT,
        WAIT_EVAC,
        EVAC,
        MEAS,
        CAL,
        ERROR
    }
}
