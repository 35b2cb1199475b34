/*
 * Maps a driver inert-gas measurement message onto a new InertData, field by field. Level and both
 * alarm levels go through an int cast, which drops any fraction. GasType is cast numerically to
 * InertMediumEnum, so a value outside the four gases handled by InertData.Density makes that
 * property throw when it is read.
 */
using RALVELIX.Enumerations;
using RALVELIX.Models;
using Zenvabex.Drivers.Core.Model.Dimes;

namespace RALVELIX.Extensions;

public static class MeasureInertMessageExtension
{
    public static InertData GetInertData(this DimesInertMeasureMessage message)
    {
        return new InertData
        {
            Content = (int)message.Level,
            IdDimes = message.SerialNr.ToString(),
            Medium = (InertMediumEnum)message.GasType,
            Mass = message.Weight,
            PreAlarm = (int)message.LevelK1,
            MainAlarm = (int)message.LevelK2,
            Temperature = message.Temperature,
            CylinderVolume = message.VolumeL,
            LastConfigDate = message.LastSettingsDate,
            Pressure = message.Pressure,
            NominalPressure = message.PressureNom,
        };
    }
}
