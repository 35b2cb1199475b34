/*
 * Appends the active length unit to the binding's ConverterParameter and ignores the bound value.
 * For example, "Height" becomes "Height [mm]", or "Height [inches]" when imperial.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RALVELIX.ViewModel;

namespace RALVELIX.Converters;
public class UnitLabelConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var unit = IsImperial() ? "inches" : "mm";
       return $"{parameter} [{unit}]";
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    private bool IsImperial()
    {
        var viewModelLocator = Application.Current.Resources["Locator"] as ViewModelLocator;
        // When the Locator resource isn't a ViewModelLocator or Settings is null, the unit falls
        // back to mm.
        return viewModelLocator?.Settings?.IsImperial ?? false;
    }
}
