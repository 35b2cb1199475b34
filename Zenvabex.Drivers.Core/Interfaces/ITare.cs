/*
 * Single-operation contract that tares, with no result or connection members.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ITare
    {
        void Tare();
    }
}
