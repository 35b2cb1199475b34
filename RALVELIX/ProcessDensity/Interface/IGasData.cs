/*
 * Declares four lookups, one per named corner, each returning GasData for a given temperature and
 * pressure pair.
 */
using RALVELIX.ProcessDensity.Model;

namespace RALVELIX.ProcessDensity.Interface
{
    public interface IGasData
    {
        GasData SearchCoorLeftBottom(double temp, double pressure);
        GasData SearchCoorLeftTop(double temp, double pressure);
        GasData SearchCoorRightTop(double temp, double pressure);
        GasData SearchCoorRightBottom(double temp, double pressure);
    }
}
