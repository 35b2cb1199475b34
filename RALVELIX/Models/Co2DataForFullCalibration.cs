/*
 * Holds medium, weight and alarm values; only Medium raises PropertyChanged, so changes made in
 * code to Weight or Alarm do not refresh bindings.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace RALVELIX.Models;

public class Co2DataForFullCalibration : ObservableObject
{
    private string _medium;
    public string Medium
    {
        get => _medium;
        set
        {
            _medium = value;
            OnPropertyChanged(nameof(Medium));
        }
    }
    public double Weight { get; set; }
    public double Alarm { get; set; }
}
