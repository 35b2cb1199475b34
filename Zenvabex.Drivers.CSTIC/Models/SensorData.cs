using System.Globalization;

namespace Zenvabex.Drivers.CSTIC.Models
{
    /// <summary>
    /// Representation of sensor data
    /// </summary>
    public class SensorData
    {
        /// <summary>
        /// Gets or sets a value indicating the length
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the effective length
        /// </summary>
        public int EffectiveLength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the capacitance calculated by sensor logic from its measurement
        /// </summary>
        public decimal Capacitance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the relative permitivity calculated by sensor logic from its measurement
        /// </summary>
        public decimal RelativePermitivity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the ratio delta value
        /// </summary>
        public decimal Delta { get; set; }

        /// <summary>
        /// Gets sensor data in serialized string format
        /// </summary>
        /// <returns></returns>
        public string GetSerializedSensorData()
        {
            // Builds the text that ReadSensorDataParser's pattern matches. For example, 500, 450,
            // 120, 1.6 and 0.5 give "Lt=500 Leff=450 Cs=120pF Er=1.6 D=0.5". Decimals keep their
            // scale, so 1.60 prints "1.60".
            return "Lt=" + Length.ToString().ToLowerInvariant() + " Leff=" + EffectiveLength.ToString().ToLowerInvariant()
                 + " Cs=" + Capacitance.ToString(CultureInfo.InvariantCulture).ToLowerInvariant() + "pF Er=" + RelativePermitivity.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()
                 + " D=" + Delta.ToString(CultureInfo.InvariantCulture).ToLowerInvariant();
        }

        public override bool Equals(object obj)
        {
            // Null or any object that is not a SensorData is never equal.
            if (obj == null)
            {
                return false;
            }

            if (!(obj is SensorData))
            {
                return false;
            }

            SensorData sensorData = obj as SensorData;
            // Compares the five values only; decimal equality ignores scale, so 1.6 equals 1.60.
            return this.Length == sensorData.Length && this.EffectiveLength == sensorData.EffectiveLength && this.Capacitance == sensorData.Capacitance && this.RelativePermitivity == sensorData.RelativePermitivity && this.Delta == sensorData.Delta;
        }
    }
}
