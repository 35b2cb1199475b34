/*
 * Inert screen sub-pages; Values is zero, the default, and the others are explicit.
 */
namespace RALVELIX.Enumerations;

public enum InertSubViewEnum
{
    Values = default,
    Settings = 1,
    Report = 2
}
