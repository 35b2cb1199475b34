/*
 * Connection contract returning a tag ID as a string.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ISmartCardReader : Core.Interfaces.ConnectionHandling.IConnection
    {
        string ReadTagId();
    }
}
