using RALVELIX.ProcessDensity.DAO;
using RALVELIX.ProcessDensity.Interface;
using RALVELIX.ProcessDensity.Model;

namespace RALVELIX.ProcessDensity
{
    public static class ProcessDensity
    {
        private const double KelvinOffset = 273.15;
        private const double PascalPerBar = 100000;

        /// <summary>
        /// Density (kg/m³) of a gas at a pressure (bar) and a temperature (°C): p / (Z · R · T), where the gas's
        /// specific constant R (J/(kg·K)) is the value of its <see cref="Gaz"/> and the compressibility factor Z is
        /// interpolated between the four table rows around the temperature and the pressure.
        /// </summary>
        public static double Process(Gaz gaz, double pressure, double temperature)
        {
            IGasData gasData = new DAOgasData();
            var leftBottom = gasData.SearchCoorLeftBottom(temperature, pressure);
            var leftTop = gasData.SearchCoorLeftTop(temperature, pressure);
            var rightTop = gasData.SearchCoorRightTop(temperature, pressure);
            var rightBottom = gasData.SearchCoorRightBottom(temperature, pressure);

            // Z is interpolated along pressure on the bottom and top rows, then along temperature
            // between them. Interpolate(5, 0, 1.0, 10, 2.0) gives 1.5.
            var bottom = Interpolate(pressure, leftBottom.AxePressure, leftBottom.Compressibility(gaz), rightBottom.AxePressure, rightBottom.Compressibility(gaz));
            var top = Interpolate(pressure, leftTop.AxePressure, leftTop.Compressibility(gaz), rightTop.AxePressure, rightTop.Compressibility(gaz));
            var compressibility = Interpolate(temperature, leftBottom.Temp, bottom, leftTop.Temp, top);

            // The integer value of gaz is used as R. For 200 bar, 15 °C, Z = 1 and R = 300:
            // 20,000,000 / (300 × 288.15) ≈ 231.4 kg/m³.
            return pressure * PascalPerBar / (compressibility * (int)gaz * (temperature + KelvinOffset));
        }

        private static double Interpolate(double x, double x1, double y1, double x2, double y2)
        {
            // Equal x values, as when two corners are the same row, return y1 instead of dividing
            // by zero.
            return x2 == x1 ? y1 : y1 + (x - x1) / (x2 - x1) * (y2 - y1);
        }
    }
}
