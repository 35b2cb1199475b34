/*
 * Looks up rows of a gas table around a temperature and pressure point. Each search first scans
 * the rows in list order to pick a temperature row. It then rescans only the rows sharing that
 * row's Temp to pick by AxePressure, and returns a new GasData built from the chosen row. The
 * break-based scans assume rows ascend by Temp and, within each Temp, by AxePressure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVELIX.ProcessDensity.Interface;
using RALVELIX.ProcessDensity.Model;

namespace RALVELIX.ProcessDensity.DAO
{
    public class DAOgasData : IGasData
    {
        private readonly List<GasData> _lstGasRelation = [
            new GasData(66.4, 0.23, 0.5533, 16.056, -12.05,12.25,250),
            new GasData(0.0, 0.00, 0.0000, 0.000, 0.00, 0.00, 0)
        ];

        /// <summary>
        /// Picks the last row with Temp at or below temp, then, among rows of that Temp, the last
        /// one with AxePressure at or below pressure. If the first row already exceeds temp,
        /// nothing is picked and the method throws.
        /// </summary>
        public GasData SearchCoorLeftBottom(double temp, double pressure)
        {
            GasData previousData = null;
            foreach (var gasData in _lstGasRelation)
            {
                if (gasData.Temp > temp)
                    break;
                previousData = new GasData(gasData);
            }

            if (previousData == null) throw new Exception("Temp value impossible");
            // The lambda reads previousData while the loop reassigns it; the filter still selects
            // the same rows because every row assigned here has the same Temp.
            foreach (var gasData in _lstGasRelation.Where(x => x.Temp == previousData.Temp))
            {
                if (gasData.AxePressure > pressure) break;
                previousData = new GasData(gasData);

            }

            if (previousData == null) throw new Exception("Pressure value impossible");

            return previousData;
        }

        /// <summary>
        /// Picks the first row whose Temp exceeds temp, or the last row if none does, then the
        /// at-or-below pressure row within that Temp. With a non-empty list it cannot fail on
        /// temperature.
        /// </summary>
        public GasData SearchCoorLeftTop(double temp, double pressure)
        {
            GasData previousData = null;
            foreach (var gasData in _lstGasRelation)
            {
                previousData = new GasData(gasData);
                if (gasData.Temp > temp)
                    break;
            }

            if (previousData == null) throw new Exception("Temp value impossible");
            foreach (var gasData in _lstGasRelation.Where(x => x.Temp == previousData.Temp))
            {
                if (gasData.AxePressure > pressure) break;
                previousData = new GasData(gasData);
            }

            if (previousData == null) throw new Exception("Pressure value impossible");

            return previousData;
        }

        /// <summary>
        /// Same temperature choice as SearchCoorLeftTop, then the first row whose AxePressure
        /// exceeds pressure, or the last row of that Temp if none does.
        /// </summary>
        public GasData SearchCoorRightTop(double temp, double pressure)
        {
            GasData previousData = null;
            foreach (var gasData in _lstGasRelation)
            {
                previousData = new GasData(gasData);
                if (gasData.Temp > temp)
                    break;
            }

            if (previousData == null) throw new Exception("Temp value impossible");
            foreach (var gasData in _lstGasRelation.Where(x => x.Temp == previousData.Temp))
            {
                previousData = new GasData(gasData);
                if (gasData.AxePressure > pressure) break;
            }

            if (previousData == null) throw new Exception("Pressure value impossible");

            return previousData;
        }

        /// <summary>
        /// Same at-or-below temperature choice as SearchCoorLeftBottom, then the first row above
        /// pressure within that Temp, or that Temp's last row.
        /// </summary>
        public GasData SearchCoorRightBottom(double temp, double pressure)
        {
            GasData previousData = null;
            foreach (var gasData in _lstGasRelation)
            {
                if (gasData.Temp > temp)
                    break;
                previousData = new GasData(gasData);
            }

            if (previousData == null) throw new Exception("Temp value impossible");
            foreach (var gasData in _lstGasRelation.Where(x => x.Temp == previousData.Temp))
            {
                previousData = new GasData(gasData);
                if (gasData.AxePressure > pressure) break;
            }

            if (previousData == null) throw new Exception("Pressure value impossible");

            return previousData;
        }
    }
}
