/*
 * A mutable record of one calibration entry: its type, a nullable date, an id and four numeric
 * values.
 */
using System;

namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public class DimesMemoryMessage
    {
        public CalibrationTypeEnum CalibrationType { get; set; }

        public DateTime? Date { get; set; }

        public int Id { get; set; }

        public double ActRc { get; set; }

        public double AlarmSet { get; set; }

        public double CalKg { get; set; }

        public double CalPerc { get; set; }
    }
}
