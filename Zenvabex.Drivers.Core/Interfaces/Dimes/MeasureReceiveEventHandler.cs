/*
 * Callback shape pairing an untyped measure with the DimesModelEnum it belongs to.
 */
using Zenvabex.Drivers.Core;
using Zenvabex.Drivers.Core.Model.Dimes;

namespace Zenvabex.Drivers.Core.Interfaces
{
    public delegate void MeasureReceive(object sender, DimesModelEnum model, object measure);
}
