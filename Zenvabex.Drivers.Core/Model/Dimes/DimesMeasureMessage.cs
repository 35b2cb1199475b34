/*
 * A mutable pair of a volume and an id.
 */
namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public class DimesMeasureMessage
    {
        public double Volume { get; set; }

        public int Id { get; set; }
    }
}
