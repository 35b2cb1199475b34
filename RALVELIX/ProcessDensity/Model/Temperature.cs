/*
 * Seven temperatures from 240 to 360 in steps of 20, each value matching its name.
 */
namespace RALVELIX.ProcessDensity.Model
{
    public enum Temperature
    {
        K240 = 240,
        K260 = 260,
        K280 = 280,
        K300 = 300,
        K320 = 320,
        K340 = 340,
        K360 = 360,
    }
}
