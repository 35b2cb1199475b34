/*
 * Serial port settings handed to a driver; every setting besides PortCom is nullable and may be
 * left unset.
 */
using Zenvabex.Drivers.Core.Model;

namespace Zenvabex.Drivers.Core.Common.ConnectionHandling
{
    public class SerialParameters
    {
        public string PortCom { get; set; }

        public int? Baudrate { get; set; }

        public int? DataBits { get; set; }

        public Parity? Parity { get; set; }

        public StopBits? StopBits { get; set; }
    }
}
