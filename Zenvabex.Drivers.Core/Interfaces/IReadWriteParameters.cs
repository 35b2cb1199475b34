/*
 * An empty interface that declares no members.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IReadWriteParameters
    {
    }
}
