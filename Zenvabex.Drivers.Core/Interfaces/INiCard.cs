/*
 * Card I/O contract: read one or several bool values, write a bool array, and read a double value.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface INiCard : Core.Interfaces.ConnectionHandling.IConnection
    {
        bool ReadBoolValueD();

        bool[] ReadBoolValuesD();

        void WriteBoolValuesD(bool[] valueToWrite);

        double ReadDoubleValueA();
    }
}
