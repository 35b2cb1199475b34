/*
 * Holds one immutable row of the gas table and returns its compressibility factor for a Gaz value.
 * ProcessDensity uses the Temp and AxePressure of four such rows to bracket a point, then
 * interpolates between the values that Compressibility returns.
 */
namespace RALVELIX.ProcessDensity.Model
{
    /// <summary>
    /// A row of the gas table: the compressibility factor Z of each gas at a temperature (°C) and a pressure (bar)
    /// </summary>
    public class GasData
    {
        public GasData(double argon, double nitrogen, double ig55, double ig541, double temp, double co2, double axePressure)
        {
            Argon = argon;
            Nitrogen = nitrogen;
            IG55 = ig55;
            IG541 = ig541;
            Temp = temp;
            Co2 = co2;
            AxePressure = axePressure;
        }

        /// <summary>
        /// Builds a new row holding the same seven values as the given one.
        /// </summary>
        public GasData(GasData gasData)
            : this(gasData.Argon, gasData.Nitrogen, gasData.IG55, gasData.IG541, gasData.Temp, gasData.Co2, gasData.AxePressure)
        {
        }

        public double Argon { get; }

        public double Nitrogen { get; }

        public double IG55 { get; }

        public double IG541 { get; }

        public double Temp { get; }

        public double Co2 { get; }

        /// <summary>
        /// This is the row's pressure in bar, the axis along which rows are interpolated together
        /// with Temp.
        /// </summary>
        public double AxePressure { get; }

        /// <summary>
        /// Maps the four gases to their columns; any other Gaz value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public double Compressibility(Gaz gaz)
        {
            switch (gaz)
            {
                case Gaz.Argon:
                    return Argon;
                case Gaz.Nitrogen:
                    return Nitrogen;
                case Gaz.IG55:
                    return IG55;
                case Gaz.IG541:
                    return IG541;
                default:
                    throw new ArgumentOutOfRangeException(nameof(gaz), gaz, null);
            }
        }
    }
}
