/*
 * Async control contract for a Dimes device over a connection. Events push status changes, untyped
 * measures tagged with a DimesModelEnum, and memory history records. Calls read a measure, a
 * history record by number or the capacitor, run an inert full calibration, save a calibration
 * (actRc is optional and defaults to null), compute full-calibration pressures, and test alarm
 * contacts.
 */
using Zenvabex.Drivers.Core;
using Zenvabex.Drivers.Core.Model.Dimes;
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IDimes : ConnectionHandling.IConnection
    {
        event Zenvabex.Drivers.Core.Interfaces.StatusChange StatusChanged;

        event Zenvabex.Drivers.Core.Interfaces.MeasureReceive MeasureReceived;

        event Zenvabex.Drivers.Core.Interfaces.HistoryReceive HistoryReceived;

        Task<object> ReadMeasure();

        Task<DimesMemoryMessage> ReadHistory(int nr);

        Task<DimesInertMeasureMessage> InertFullCalibration(int serialNr, int medium, double pressure, double density, double cylinderVolume, double preAlarm, double mainAlarm);

        Task<int> SaveCalibration(CalibrationTypeEnum calibrationType, int softId, int percentage, double weight, double alarm, double? actRc = null);

        Task<(double overpressure, double pressure)> FullCalibrationCalculated();

        Task<AlarmContactType> TestContacts();

        Task<DimesCapacitorMessage> ReadCapacitor();
    }
}
