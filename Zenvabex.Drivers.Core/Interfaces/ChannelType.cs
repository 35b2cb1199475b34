/*
 * Channel kinds used to tag an I/O channel: AI, DI or DO.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public enum ChannelType
    {
        AIChannel,
        DIChannel,
        DOChannel
    }
}
