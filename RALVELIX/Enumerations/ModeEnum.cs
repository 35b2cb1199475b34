/*
 * Two modes; Information is zero and therefore the default.
 */
namespace RALVELIX.Enumerations;
public enum ModeEnum
{
    Information,
    Configuration
}
