/*
 * Generic reads, with or without IReadWriteParameters, returning the type the caller chooses.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface IReaderDevice
    {
        T ReadData<T>();

        T ReadData<T>(IReadWriteParameters readParameters);
    }
}
