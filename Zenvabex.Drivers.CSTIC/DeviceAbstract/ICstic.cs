/*
 * Declares the internal contract for a CSTIC device: reading a DeviceLevelStatus, setting low,
 * high and calculated reference points, restoring factory defaults or user adjustments, and
 * reading or writing firmware, sensor, calibration and user string data.
 */
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;
using Zenvabex.Drivers.CSTIC.Models;
using System;

namespace Zenvabex.Drivers.CSTIC.DeviceAbstract
{
    /// <summary>
    /// Because this extends IConnection and IDisposable, one implementing object carries both the
    /// connection members and Dispose, so callers should dispose it after use.
    /// </summary>
    internal interface ICstic : IConnection, IDisposable
    {
        DeviceLevelStatus ReadLevel();

        void SetLowOemReference();

        void SetLowUserReference();

        void SetHighOemReference();

        void SetCalculatedHighOemReference();

        void SetCalculatedHighUserReference();

        void SetCalculatedHighUserReferenceExternalSettings(decimal relativePermitivity, int length, int effectiveLength);
        void SetLowUserReferenceCommand();

        void SetHighUserReference();

        void SetFactoryDefaults();

        void SetUserAdjustments();

        string GetFirmwareData();

        SensorData GetSensorData();

        void WriteSensorData(SensorData sensorData);

        string GetString();

        void WriteString(string userData);

        CalibrationData GetCalibrationData();

        decimal GetCurrentRCx();

        decimal GetCurrentCapacity();

        void SetAdjustedLevelUserReference(int level);

        void WriteSpecificData(decimal dataToWrite, int index);

        decimal SetCalculatedRelativePermitivity();
    }
}
