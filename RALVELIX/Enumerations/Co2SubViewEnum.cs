/*
 * CO2 screen sub-pages; Values is zero, the default, and the others are explicit.
 */
namespace RALVELIX.Enumerations;

public enum Co2SubViewEnum
{
    Values = default,
    Settings = 1,
    Report = 2
}
