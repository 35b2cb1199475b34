/*
 * Transport choice for a connection: serial or USB.
 */
namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public enum ConnectionTypelEnum
    {
        Serial
        , Usb
    }
}
