/*
 * Connection state carried by OnConnectionStatusChanged: Opened or Closed.
 */
namespace Zenvabex.Drivers.Core.Model
{
    public enum ConnectionStatus
    {
        Opened,
        Closed
    }
}
