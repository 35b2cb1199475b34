/*
 * Editable calibration inputs for an inert-gas cylinder. The nominal pressure is exposed both as
 * InertNominalPressureEnum and as a double, and each of those two setters keeps the other in step.
 * Every other setter just stores the value and notifies.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using RALVELIX.Enumerations;

namespace RALVELIX.Models;

public class InertDataForCalibration : ObservableObject
{
    private InertMediumEnum _medium;
    private InertNominalPressureEnum _nominalPressureEnum;
    private double _nominalPressure;
    private double _cylinderVolume;
    /// <summary>
    /// Alarms here are ints, whereas InertData stores them as doubles.
    /// </summary>
    private int _mainAlarm;
    private int _preAlarm;

    public InertMediumEnum Medium
    {
        get => _medium;
        set
        {
            _medium = value;
            OnPropertyChanged(nameof(Medium));
        }
    }

    public InertNominalPressureEnum NominalPressureEnum
    {
        get => _nominalPressureEnum;
        set
        {
            _nominalPressureEnum = value;
            // The enum's underlying integer becomes the pressure, so a member whose value is N
            // gives N.0; both property names are then notified.
            _nominalPressure = (int)value;
            OnPropertyChanged(nameof(NominalPressureEnum));
            OnPropertyChanged(nameof(NominalPressure));
        }
    }

    public double NominalPressure
    {
        get => _nominalPressure;
        set
        {
            _nominalPressure = value;
            // The double is truncated toward zero before mapping, so 200.7 selects the member
            // valued 200. Enum.ToObject also accepts numbers that have no defined member.
            _nominalPressureEnum = (InertNominalPressureEnum) Enum.ToObject(typeof(InertNominalPressureEnum), (int) value);
            OnPropertyChanged(nameof(NominalPressure));
            OnPropertyChanged(nameof(NominalPressureEnum));
        }
    }

    public double CylinderVolume
    {
        get => _cylinderVolume;
        set
        {
            _cylinderVolume = value;
            OnPropertyChanged(nameof(CylinderVolume));
        }
    }

    public int MainAlarm
    {
        get => _mainAlarm;
        set
        {
            _mainAlarm = value;
            OnPropertyChanged(nameof(MainAlarm));
        }
    }

    public int PreAlarm
    {
        get => _preAlarm;
        set
        {
            _preAlarm = value;
            OnPropertyChanged(nameof(PreAlarm));
        }
    }
}
