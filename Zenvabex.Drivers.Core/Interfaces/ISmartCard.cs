/*
 * Connection contract returning a tag ID as raw bytes.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ISmartCard : Core.Interfaces.ConnectionHandling.IConnection
    {
        byte[] ReadTagId();
    }
}
