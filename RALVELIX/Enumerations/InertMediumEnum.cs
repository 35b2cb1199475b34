/*
 * Inert media numbered from one, so zero matches no member.
 */
namespace RALVELIX.Enumerations;

public enum InertMediumEnum
{
    Nitrogen = 1,
    Argon = 2,
    IG541 = 3,
    IG55 = 4
}
