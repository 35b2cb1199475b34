/*
 * Bindable container for a sensor's level readings, serial number, info texts, capacitance-related
 * values, lengths and three enable flags. Each setter stores its field and raises PropertyChanged
 * for its own name so that bindings refresh. All setters except Delta raise the event even when
 * the new value equals the old one, and no setter validates values or relates them to each other.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace RALVELIX.Models
{
    public class CalibrationData : ObservableObject
    {
        /// <summary>
        /// Fields start at zero, false or null, and nothing here sets them on construction.
        /// </summary>
        private decimal _level;
        private decimal _adjustedLevel;
        private ushort _deviceSerialNumber;
        private string _defaultOemInfo;
        private string _userSensorInfo;
        private string _firmwareData;
        private int _currentLevel;
        private bool _canCalibrateExecute;
        private bool _canReadExecute;
        private bool _canSetMaxFillLevelExecute;
        private decimal _relativePermittivity;
        private decimal _capacitance;
        private decimal _currentCapacitance;
        private decimal _fullCapacitance;
        private int _effectiveLength;
        private int _length;
        private decimal _delta;

        /// <summary>
        /// GetCo2Data fills this from a Volume truncated to int, so values from that path are whole
        /// numbers despite the decimal type.
        /// </summary>
        public decimal Level
        {
            get => _level;
            set
            {
                _level = value;
                OnPropertyChanged(nameof(Level));
            }
        }

        public decimal AdjustedLevel
        {
            get => _adjustedLevel;
            set
            {
                _adjustedLevel = value;
                OnPropertyChanged(nameof(AdjustedLevel));
            }
        }

        /// <summary>
        /// A ushort holds 0 to 65535; GetCo2Data's Convert.ToUInt16 throws before assignment for
        /// anything outside that range.
        /// </summary>
        public ushort DeviceSerialNumber
        {
            get => _deviceSerialNumber;
            set
            {
                _deviceSerialNumber = value;
                OnPropertyChanged(nameof(DeviceSerialNumber));
            }
        }

        /// <summary>
        /// The three string properties accept null, which is also their starting value, so bound
        /// views have to cope with null.
        /// </summary>
        public string UserSensorInfo
        {
            get => _userSensorInfo;
            set
            {
                _userSensorInfo = value;
                OnPropertyChanged(nameof(UserSensorInfo));
            }
        }

        public string DefaultOemInfo
        {
            get => _defaultOemInfo;
            set
            {
                _defaultOemInfo = value;
                OnPropertyChanged(nameof(DefaultOemInfo));
            }
        }

        public string FirmwareData
        {
            get => _firmwareData;
            set
            {
                _firmwareData = value;
                OnPropertyChanged(nameof(FirmwareData));
            }
        }

        /// <summary>
        /// CurrentLevel is an int, unlike the decimal Level and AdjustedLevel, so it cannot hold
        /// fractions.
        /// </summary>
        public int CurrentLevel
        {
            get => _currentLevel;
            set
            {
                _currentLevel = value;
                OnPropertyChanged(nameof(CurrentLevel));
            }
        }

        /// <summary>
        /// The three Can...Execute flags are plain bindable booleans; nothing in this class sets
        /// them, so they stay false until other code assigns them.
        /// </summary>
        public bool CanCalibrateExecute
        {
            get => _canCalibrateExecute;
            set
            {
                _canCalibrateExecute = value;
                OnPropertyChanged(nameof(CanCalibrateExecute));
            }
        }

        public bool CanReadExecute
        {
            get => _canReadExecute;
            set
            {
                _canReadExecute = value;
                OnPropertyChanged(nameof(CanReadExecute));
            }
        }

        public bool CanSetMaxFillLevelExecute
        {
            get => _canSetMaxFillLevelExecute;
            set
            {
                _canSetMaxFillLevelExecute = value;
                OnPropertyChanged(nameof(CanSetMaxFillLevelExecute));
            }
        }

        /// <summary>
        /// These decimal values accept any number, including zero and negatives, and no relation
        /// between Capacitance, CurrentCapacitance and FullCapacitance is enforced.
        /// </summary>
        public decimal RelativePermittivity
        {
            get => _relativePermittivity;
            set
            {
                _relativePermittivity = value;
                OnPropertyChanged(nameof(RelativePermittivity));
            }
        }

        public decimal Capacitance
        {
            get => _capacitance;
            set
            {
                _capacitance = value;
                OnPropertyChanged(nameof(Capacitance));
            }
        }

        public decimal CurrentCapacitance
        {
            get => _currentCapacitance;
            set
            {
                _currentCapacitance = value;
                OnPropertyChanged(nameof(CurrentCapacitance));
            }
        }

        public decimal FullCapacitance
        {
            get => _fullCapacitance;
            set
            {
                _fullCapacitance = value;
                OnPropertyChanged(nameof(FullCapacitance));
            }
        }

        /// <summary>
        /// EffectiveLength is not checked against Length, so either may exceed the other.
        /// </summary>
        public int EffectiveLength
        {
            get => _effectiveLength;
            set
            {
                _effectiveLength = value;
                OnPropertyChanged(nameof(EffectiveLength));
            }
        }

        public int Length
        {
            get => _length;
            set
            {
                _length = value;
                OnPropertyChanged(nameof(Length));
            }
        }

        public decimal Delta
        {
            get => _delta;
            set
            {
                // Delta alone skips assigning an equal value, so setting the same number again
                // raises no PropertyChanged and bound views see no update.
                if (value == _delta) return;
                _delta = value;
                OnPropertyChanged(nameof(Delta));
            }
        }
    }
}
