/*
 * Writes data, with or without IReadWriteParameters, returning nothing.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IWritingDevice
    {
        void WriteData();

        void WriteData(IReadWriteParameters parameters);
    }
}
