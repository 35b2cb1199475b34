/*
 * Connection contract reading frequency and power as doubles.
 */
namespace Zenvabex.Drivers.Core.Interfaces
{
    public interface ISpectrumAnalyzer : Core.Interfaces.ConnectionHandling.IConnection
    {
        double ReadFrequency();

        double ReadPower();
    }
}
