/*
 * Icon kinds numbered from zero in order; DisplayInfo is the default.
 */
namespace RALVELIX.Enumerations;

public enum BpIconTypeEnum
{
    DisplayInfo,
    Configuration,
    Report,
    Return,
    Connect,
    Disconnect,
    Refresh
}
