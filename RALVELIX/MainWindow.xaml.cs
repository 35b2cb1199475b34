/*
 * Shows in ViewFrame the page for the main view model's ViewPath, once on load and again on each
 * change of that property. On load it also runs the calibration view model's LoadedMain command.
 * Both view models come from the application's "Locator" resource, which is read when the window
 * is constructed and so must exist by then.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using RALVELIX.Converters;
using RALVELIX.ViewModel;

namespace RALVELIX;

public partial class MainWindow : Window
{
    private readonly ViewModelLocator _locator = (ViewModelLocator)Application.Current.Resources["Locator"];
    private readonly ViewPathConverter _viewPathConverter = new();

    public MainWindow()
    {
        InitializeComponent();
        _locator.Main.PropertyChanged += OnMainPropertyChanged;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        ShowView();
        // Runs only after the first page has been shown.
        _locator.Calibration.LoadedMain.Execute(null);
    }

    private void OnMainPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(MainViewModel.ViewPath)) ShowView();
    }

    // Frame.Source takes a Uri, and a binding does not turn the converter's path into one.
    private void ShowView()
    {
        var path = (string)_viewPathConverter.Convert(_locator.Main.ViewPath, typeof(Uri), null!, CultureInfo.InvariantCulture);
        ViewFrame.Navigate(new Uri(path, UriKind.Relative));
    }
}
