using System.Security.AccessControl;
using System.Windows.Controls;
using RALVELIX.ViewModel;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.Input;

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
