/*
 * Screen identifiers; ViewPathConverter maps every member except Co2View to a path.
 */
namespace RALVELIX.Enumerations;
public enum ViewEnum
{
    MainView,
    Co2View,
    BasicCalibrationView,
    ReadInfoView,
    ConnectionView,
    AdvancedSettingsView,
    AboutView,
    SettingsView
}
