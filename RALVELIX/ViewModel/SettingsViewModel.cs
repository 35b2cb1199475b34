/*
 * Holds one IsImperial flag, false at start, and raises PropertyChanged on every set.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace RALVELIX.ViewModel;

public class SettingsViewModel : ObservableObject
{
    private bool _isImperial;

    public bool IsImperial
    {
        get => _isImperial;
        set
        {
            _isImperial = value;
            OnPropertyChanged();
        }
    }
}
