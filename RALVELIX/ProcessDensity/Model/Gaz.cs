/*
 * Gas kinds with fixed integers unlike InertMediumEnum's, so casting between the two mismatches.
 */
namespace RALVELIX.ProcessDensity.Model
{
    public enum Gaz
    {
        Argon = 208,
        Nitrogen = 297,
        IG55 = 242,
        IG541 = 247,
    }
}
