/*
 * Holds a decoded "RT" reply. It keeps the raw sensor string alongside integer lengths and decimal
 * measurements, so both the raw text and the derived numbers are available.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ReadSensorDataResponse
    {
        public string Code { get; } = "RT";

        public ushort Value { get; set; }

        public ushort SerialNumber { get; set; }

        public ushort Checksum { get; set; } 
        
        public string RawSensorData { get; set; }

        public int Length { get; set; }

        public int EffectiveLength { get; set; }

        public decimal Capacitance { get; set; }

        public decimal RelativePermitivity { get; set; }

        public decimal Delta { get; set; }
    }
}
