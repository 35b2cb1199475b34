/*
 * Holds which view the main window shows, together with commands that switch to each view. Setting
 * ViewPath raises PropertyChanged, and MainWindow answers that by navigating.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RALVELIX.Enumerations;

namespace RALVELIX.ViewModel;

public class MainViewModel : ObservableObject
{
    private ViewEnum _viewPath = ViewEnum.MainView;

    public ViewEnum ViewPath
    {
        get => _viewPath;
        set
        {
            // The event is raised even when the value is unchanged, so choosing the current view
            // navigates to it again.
            _viewPath = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Each read of these properties builds a new RelayCommand.
    /// </summary>
    public ICommand ShowMainView => Show(ViewEnum.MainView);

    public ICommand ShowConnectionView => Show(ViewEnum.ConnectionView);

    public ICommand ShowReadInfoView => Show(ViewEnum.ReadInfoView);

    public ICommand ShowBasicCalibrationView => Show(ViewEnum.BasicCalibrationView);

    public ICommand ShowAdvancedSettingsView => Show(ViewEnum.AdvancedSettingsView);

    public ICommand ShowSettingsView => Show(ViewEnum.SettingsView);

    public ICommand ShowAboutView => Show(ViewEnum.AboutView);

    private ICommand Show(ViewEnum view) => new RelayCommand(() => ViewPath = view);
}
