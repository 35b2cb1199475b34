/*
 * A class with no members; it holds no data.
 */
namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public class DimesCapacitorMessage
    {
    }
}
