/*
 * Tracks six edited values: permittivity, capacitance, length, effective length, tank sensor info
 * and level. Each one has a changed flag plus a background and a text colour name, and there is
 * one extra IsInvalidLevel flag. Every setter stores its value and raises PropertyChanged for its
 * own name only. Flags and colours are independent: setting a flag does not alter any colour, so
 * code that marks a value changed must also assign the matching colours for the view to differ.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace RALVELIX.Models;

public class ValueChangedData : ObservableObject
{
    /// <summary>
    /// All flags start false; the explicit initializers match the bool default.
    /// </summary>
    private bool _isPermittivityChanged = false;
    private bool _isCapacitanceChanged = false;
    private bool _isLengthChanged = false;
    private bool _isEffectiveLengthChanged = false;
    private bool _isTankSensorInfoChanged = false;
    private bool _isLevelChanged = false;
    private bool _isInvalidLevel = false;

    /// <summary>
    /// Colours start as a LightGray background and Black text. They are plain strings, and nothing
    /// here checks that an assigned name is a valid colour.
    /// </summary>
    private string _permittivityChangedBackgroundColour = "LightGray";
    private string _permittivityChangedTextColour = "Black";
    private string _capacitanceChangedBackgroundColour = "LightGray";
    private string _capacitanceChangedTextColour = "Black";
    private string _lengthChangedBackgroundColour = "LightGray";
    private string _lengthChangedTextColour = "Black";
    private string _effectiveLengthChangedBackgroundColour = "LightGray";
    private string _effectiveLengthChangedTextColour = "Black";
    private string _tankSensorInfoChangedBackgroundColour = "LightGray";
    private string _tankSensorInfoChangedTextColour = "Black";
    private string _levelChangedBackgroundColour = "LightGray";
    private string _levelChangedTextColour = "Black";
    /// <summary>
    /// Permittivity group: the flag, then the two colour strings that go with it.
    /// </summary>
    public bool IsPermittivityChanged
    {
        get => _isPermittivityChanged;
        set
        {
            _isPermittivityChanged = value;
            OnPropertyChanged(nameof(IsPermittivityChanged));
        }
    }
    /// <summary>
    /// Assigning null is accepted and raises the change like any other value.
    /// </summary>
    public string PermittivityChangedBackgroundColour
    {
        get => _permittivityChangedBackgroundColour; 
        set
        {
            _permittivityChangedBackgroundColour = value;
            OnPropertyChanged(nameof(PermittivityChangedBackgroundColour));
        }
    }
    /// <summary>
    /// Text colour setters raise only their own name, so when both colours of a group change, a
    /// view bound to both sees two separate notifications.
    /// </summary>
    public string PermittivityChangedTextColour
    {
        get => _permittivityChangedTextColour;
        set
        {
            _permittivityChangedTextColour = value;
            OnPropertyChanged(nameof(PermittivityChangedTextColour));
        }
    }

    /// <summary>
    /// Capacitance group, with the same flag-and-two-colours layout and no link between its
    /// members.
    /// </summary>
    public bool IsCapacitanceChanged
    {
        get => _isCapacitanceChanged;
        set
        {
            _isCapacitanceChanged = value;
            OnPropertyChanged(nameof(IsCapacitanceChanged));
        }
    }
    public string CapacitanceChangedBackgroundColour
    {
        get => _capacitanceChangedBackgroundColour;
        set
        {
            _capacitanceChangedBackgroundColour = value;
            OnPropertyChanged(nameof(CapacitanceChangedBackgroundColour));
        }
    }
    public string CapacitanceChangedTextColour
    {
        get => _capacitanceChangedTextColour;
        set
        {
            _capacitanceChangedTextColour = value;
            OnPropertyChanged(nameof(CapacitanceChangedTextColour));
        }
    }

    /// <summary>
    /// Length group; it is independent of the effective-length group below, so changing one flag
    /// leaves the other as it was.
    /// </summary>
    public bool IsLengthChanged
    {
        get => _isLengthChanged;
        set
        {
            _isLengthChanged = value;
            OnPropertyChanged(nameof(IsLengthChanged));
        }
    }
    public string LengthChangedBackgroundColour
    {
        get => _lengthChangedBackgroundColour;
        set
        {
            _lengthChangedBackgroundColour = value;
            OnPropertyChanged(nameof(LengthChangedBackgroundColour));
        }
    }
    public string LengthChangedTextColour
    {
        get => _lengthChangedTextColour;
        set
        {
            _lengthChangedTextColour = value;
            OnPropertyChanged(nameof(LengthChangedTextColour));
        }
    }

    /// <summary>
    /// Effective-length group: a flag plus a background and a text colour.
    /// </summary>
    public bool IsEffectiveLengthChanged
    {
        get => _isEffectiveLengthChanged;
        set
        {
            _isEffectiveLengthChanged = value;
            OnPropertyChanged(nameof(IsEffectiveLengthChanged));
        }
    }
    public string EffectiveLengthChangedBackgroundColour
    {
        get => _effectiveLengthChangedBackgroundColour;
        set
        {
            _effectiveLengthChangedBackgroundColour = value;
            OnPropertyChanged(nameof(EffectiveLengthChangedBackgroundColour));
        }
    }

    public string EffectiveLengthChangedTextColour
    {
        get => _effectiveLengthChangedTextColour;
        set
        {
            _effectiveLengthChangedTextColour = value;
            OnPropertyChanged(nameof(EffectiveLengthChangedTextColour));
        }
    }

    /// <summary>
    /// Tank sensor info group, with the same layout as the others.
    /// </summary>
    public bool IsTankSensorInfoChanged
    {
        get => _isTankSensorInfoChanged;
        set
        {
            _isTankSensorInfoChanged = value;
            OnPropertyChanged(nameof(IsTankSensorInfoChanged));
        }
    }
    public string TankSensorInfoChangedBackgroundColour
    {
        get => _tankSensorInfoChangedBackgroundColour;
        set
        {
            _tankSensorInfoChangedBackgroundColour = value;
            OnPropertyChanged(nameof(TankSensorInfoChangedBackgroundColour));
        }
    }
    public string TankSensorInfoChangedTextColour
    {
        get => _tankSensorInfoChangedTextColour;
        set
        {
            _tankSensorInfoChangedTextColour = value;
            OnPropertyChanged(nameof(TankSensorInfoChangedTextColour));
        }
    }

    /// <summary>
    /// Level group. IsInvalidLevel below is a separate flag, so a level can be marked changed and
    /// invalid, either one, or neither.
    /// </summary>
    public bool IsLevelChanged
    {
        get => _isLevelChanged;
        set
        {
            _isLevelChanged = value;
            OnPropertyChanged(nameof(IsLevelChanged));
        }
    }
    /// <summary>
    /// Resetting a group means assigning its flag and both colours back, for example false,
    /// LightGray and Black, to match the starting state.
    /// </summary>
    public string LevelChangedBackgroundColour
    {
        get => _levelChangedBackgroundColour;
        set
        {
            _levelChangedBackgroundColour = value;
            OnPropertyChanged(nameof(LevelChangedBackgroundColour));
        }
    }
    public string LevelChangedTextColour
    {
        get => _levelChangedTextColour;
        set
        {
            _levelChangedTextColour = value;
            OnPropertyChanged(nameof(LevelChangedTextColour));
        }
    }

    /// <summary>
    /// IsInvalidLevel has no colour pair of its own and is not tied to IsLevelChanged or the level
    /// colours.
    /// </summary>
    public bool IsInvalidLevel
    {
        get => _isInvalidLevel;
        set
        {
            _isInvalidLevel = value;
            OnPropertyChanged(nameof(IsInvalidLevel));
        }
    }
}
