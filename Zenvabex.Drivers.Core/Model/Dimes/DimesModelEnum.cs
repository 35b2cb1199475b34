/*
 * Model tag sent alongside each measure: Co2 or Inert.
 */
namespace Zenvabex.Drivers.Core.Model.Dimes
{
    public enum DimesModelEnum
    {
        Co2
        , Inert
    }
}
