/*
 * Single read-info sub-view; Calibrate is zero, the default.
 */
namespace RALVELIX.Enumerations;

public enum ReadInfoSubViewEnum
{
    Calibrate = default
}
