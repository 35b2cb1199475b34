/*
 * A mutable record of eleven values: levels, weight, temperature, volume, pressures, gas type,
 * serial number and last settings date. No units or checks are set in code.
 */
using System;

namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public class DimesInertMeasureMessage
    {
        public double Level { get; set; }

        public int SerialNr { get; set; }

        public int GasType { get; set; }

        public double Weight { get; set; }

        public double LevelK1 { get; set; }

        public double LevelK2 { get; set; }

        public double Temperature { get; set; }

        public double VolumeL { get; set; }

        public DateTime LastSettingsDate { get; set; }

        public double Pressure { get; set; }

        public double PressureNom { get; set; }
    }
}
