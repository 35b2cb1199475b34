/*
 * Converts lengths between millimetres and inches for WPF bindings, reading the imperial setting
 * from the application's "Locator" resource on every call. In imperial mode Convert divides by
 * 25.4 and ConvertBack multiplies by 25.4, both rounding to two decimals. In metric mode numbers
 * pass through unchanged, and the result is changed to the binding's target type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RALVELIX.ViewModel;

namespace RALVELIX.Converters;

public class MmToUnitConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Example in imperial mode: 50.8 mm becomes 2 and 10 mm becomes 0.39; values that are
        // neither double nor int, including null, are returned unchanged.
        if (value is double mmValue)
        {
            return System.Convert.ChangeType(IsImperial() ? Math.Round(mmValue / 25.4, 2) : mmValue, targetType);
        }
        if (value is int mmIntValue)
        {
            return System.Convert.ChangeType(IsImperial() ? Math.Round(mmIntValue / 25.4, 2) : mmIntValue, targetType);
        }
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is double unitValue)
        {
            return System.Convert.ChangeType(IsImperial() ? Math.Round(unitValue * 25.4, 2) : unitValue, targetType);
        }		
        // Input that is not a double, such as text, is parsed first; text that does not parse is
        // returned unchanged.
        if (double.TryParse(value?.ToString(), out double parsedValue))
        {
            return System.Convert.ChangeType(IsImperial() ? Math.Round(parsedValue * 25.4, 2) : parsedValue, targetType);
        }
        return value;
    }
    /// <summary>
    /// Falls back to metric when the resource is not a ViewModelLocator or Settings is null.
    /// </summary>
    private bool IsImperial()
    {
        // Загружаем ViewModel, если он связан с настройками
        var viewModel = System.Windows.Application.Current.Resources["Locator"] as ViewModelLocator;

        // Проверяем состояние IsImperial
        return viewModel?.Settings?.IsImperial ?? false;
    }
}
