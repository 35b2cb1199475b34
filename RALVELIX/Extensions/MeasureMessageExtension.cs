/*
 * Maps a driver measurement message to CalibrationData. Volume is truncated to int, and Id is
 * converted to ushort, which throws outside 0 to 65535.
 */
using RALVELIX.Models;
using Zenvabex.Drivers.Core.Model.Dimes;

namespace RALVELIX.Extensions
{
    public static class MeasureMessageExtension
    {
        public static CalibrationData GetCo2Data(this DimesMeasureMessage message)
        {
            return new CalibrationData
            {
                Level = (int)message.Volume,
                DeviceSerialNumber = System.Convert.ToUInt16(message.Id),
            };
        }
    }
}
