/*
 * Display pages with the same three values as the sub-view enums.
 */
namespace RALVELIX.Enumerations;

public enum CurrentDisplayEnum
{
    Values = default,
    Settings = 1,
    Report = 2
}
