using Microsoft.Extensions.DependencyInjection;

namespace RALVELIX.ViewModel;

/// <summary>
/// Resolution is lazy. A view model is built on the first read of its property, so any constructor
/// failure shows up at that binding, not at startup.
/// </summary>
public class ViewModelLocator
{
    // One instance of each view model for the whole program, created when first asked for: every locator,
    // the application's "Locator" resource and the one CalibrationViewModel creates, reaches the same ones.
    private static readonly ServiceProvider Services = new ServiceCollection()
        .AddSingleton<MainViewModel>()
        .AddSingleton<SettingsViewModel>()
        .AddSingleton<CalibrationViewModel>()
        .BuildServiceProvider();

    public MainViewModel Main => Services.GetRequiredService<MainViewModel>();

    public SettingsViewModel Settings => Services.GetRequiredService<SettingsViewModel>();

    public CalibrationViewModel Calibration => Services.GetRequiredService<CalibrationViewModel>();
}
