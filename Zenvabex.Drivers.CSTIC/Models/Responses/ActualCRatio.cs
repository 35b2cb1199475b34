/*
 * A plain holder of six unsigned 16-bit values, set and read through public properties, with no
 * logic of its own.
 */
namespace Zenvabex.Drivers.CSTIC.Models.Responses
{
    public class ActualCRatio
    {
        public ushort CapLow { get; set; }

        public ushort ActRCXLow { get; set; }

        public ushort CapHigh { get; set; }

        public ushort ActRCXHigh { get; set; }

        public ushort ActRCHigh { get; set; }

        public ushort ActRCLow { get; set; }
    }
}
