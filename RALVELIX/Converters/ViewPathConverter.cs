/*
 * Maps a ViewEnum binding value to a component-relative XAML path in the RALVELIX assembly, for
 * loading a screen. The mapping is one-way.
 */
using System.Globalization;
using System.Windows.Data;
using RALVELIX.Enumerations;

namespace RALVELIX.Converters;

public class ViewPathConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        ViewEnum screenEnum;

        if (value is ViewEnum)
        {
            screenEnum = (ViewEnum)value;
        }
        else
        {
            // Null or any other type yields an empty string instead of throwing, so the binding
            // gets no path.
            return string.Empty;
        }

        switch (screenEnum)
        {
            case ViewEnum.MainView:
                // MainView maps to the menu view's XAML, not a file named after the enum member.
                return "/RALVELIX;component/View/MenuView.xaml";
            case ViewEnum.ReadInfoView:
                return "/RALVELIX;component/View/ReadInfoView.xaml";
            case ViewEnum.BasicCalibrationView:
                return "/RALVELIX;component/View/BasicCalibrationView.xaml";
            case ViewEnum.ConnectionView:
                return "/RALVELIX;component/View/ConnectionView.xaml";
            case ViewEnum.AdvancedSettingsView:
                return "/RALVELIX;component/View/AdvancedSettingsView.xaml";
            case ViewEnum.AboutView:
                return "/RALVELIX;component/View/AboutView.xaml";
            case ViewEnum.SettingsView:
                return "/RALVELIX;component/View/SettingsView.xaml";
            default:
                // Any member without a case, such as Co2View, throws here, so a new screen needs a
                // case added.
                throw new ArgumentOutOfRangeException(nameof(value), screenEnum, null);
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
