/*
 * Drives a calibration screen for a CStic device reached over a serial port. The Connect command
 * opens the link and keeps the CStic instance in _cstic; the device commands check it before use,
 * and Disconnect releases it. ReadDevice pulls the level, sensor data, user text and setting
 * counters into Data and the editable CalibrationData. It also keeps a snapshot in
 * _backupSensorData, so the *ChangedValue methods can detect edits and colour the changed fields
 * through ValueChangedData. The set-level, save and adjust-level commands confirm with the user,
 * show a LoadingDialog, run device writes on a Task, mostly verify them by reading back with
 * bounded retries, and end by calling ReadDevice again.
 */
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RALVELIX.Enumerations;
using RALVELIX.Models;
using RALVELIX.View.Dialogs;
using Zenvabex.Drivers.Core.Common.ConnectionHandling;
using Zenvabex.Drivers.Core.Model;
using Zenvabex.Drivers.Core.Model.Dimes;
using Zenvabex.Drivers.CSTIC.DeviceImplementation;
using Zenvabex.Drivers.CSTIC.Models;
using CalibrationData = RALVELIX.Models.CalibrationData;

namespace RALVELIX.ViewModel;

/// <summary>
/// Inherits ObservableRecipient for OnPropertyChanged. Each setter below stores the value and
/// raises a notification without an equality check, so assigning the same value still notifies.
/// Command properties build a new RelayCommand on every read, so raising a change for a command's
/// name makes bindings fetch a fresh one whose CanExecute is evaluated again.
/// </summary>
public class CalibrationViewModel : ObservableRecipient
{
    /// <summary>
    /// Bound for the write-then-read-back loops. They increment first and continue while tries
    /// &lt;= WRITE_TRIES, so up to 6 writes are made, and up to 11 in SensorDataUpdate, which adds
    /// 5.
    /// </summary>
    private const int WRITE_TRIES = 5;
    /// <summary>
    /// Number of set-and-compare rounds UpdateLowReferences makes before it throws.
    /// </summary>
    private const int VALIDATION_GET_TRIES = 3;
    /// <summary>
    /// Limit for the whole user sensor text, part number included; e.g. a 5-character part number
    /// leaves MaxSensorInfoLength at 34.
    /// </summary>
    private const int MAX_USER_SENSOR_INFO_LENGTH = 39;

    /// <summary>
    /// Gives access to other view models; ReturnClick navigates through Locator.Main.
    /// </summary>
    public ViewModelLocator Locator = new();
    private ObservableCollection<byte> _messages = new();
    private DimesMeasureMessage _measureMessage = new();
    private ProductTypeEnum _productType = ProductTypeEnum.Inert;

    private CStic? _cstic;

    private ReadInfoSubViewEnum _subView;
    private CurrentDisplayEnum _currentDisplay;
    /// <summary>
    /// _data backs Data, the values read from the device, and _calibrationData backs the editable
    /// fields. ReadDevice assigns _data to _calibrationData, so after a read both properties refer
    /// to the same object until ClearFields replaces them.
    /// </summary>
    private CalibrationData _data = new();
    private CalibrationData _calibrationData = new();

    private int _numberOfAdjustments;
    private int _numberOfAdvancedSettings;
    
    private string _testData = null!;

    private ViewEnum _viewPath;
    private Co2DataForFullCalibration _dataForFullCalibration = null!;
    private ValueChangedData _valueChangedData = new();
    
    public ViewEnum ViewPath
    {
        get => _viewPath;
        set
        {
            _viewPath = value;
            OnPropertyChanged();
        }
    }

    public ProductTypeEnum ProductType
    {
        get => _productType;
        set
        {
            _productType = value;
            OnPropertyChanged();
        }
    }

    public ReadInfoSubViewEnum SubView
    {
        get => _subView;
        set
        {
            _subView = value;
            OnPropertyChanged();

            // Only Calibrate is handled. Any other value throws ArgumentOutOfRangeException after
            // the field has already been stored and notified.
            switch (_subView)
            {
                case ReadInfoSubViewEnum.Calibrate:

                    CurrentDisplay = CurrentDisplayEnum.Values;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public CurrentDisplayEnum CurrentDisplay
    {
        get => _currentDisplay;
        set
        {
            _currentDisplay = value;
            OnPropertyChanged();
        }
    }

    public CalibrationData Data
    {
        get => _data;
        set
        {
            _data = value;
            OnPropertyChanged();
        }
    }

    public string TestData
    {
        get => _testData;
        set
        {
            _testData = value;
            OnPropertyChanged();
        }
    }

    public int NumberOfAdjustments
    {
        get => _numberOfAdjustments;
        set
        {
            _numberOfAdjustments = value;
            OnPropertyChanged();
        }
    }

    public int NumberOfAdvancedSettings
    {
        get => _numberOfAdvancedSettings;
        set
        {
            _numberOfAdvancedSettings = value;
            OnPropertyChanged();
        }
    }

    public CalibrationData CalibrationData
    {
        get => _calibrationData;
        set
        {
            _calibrationData = value;
            OnPropertyChanged();
        }
    }
    
    /// <summary>
    /// These four properties edit CalibrationData in place. They also raise changes for their own
    /// save command and for SaveAllSettings, so the view queries CanExecute again, and the
    /// *ChangedValue checks behind it recolour the fields.
    /// </summary>
    public decimal RelativePermittivity
    {
        get => _calibrationData.RelativePermittivity;
        set
        {
            _calibrationData.RelativePermittivity = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SaveRelativePermittivity));
            OnPropertyChanged(nameof(SaveAllSettings));
        }
    }

    public decimal Capacitance
    {
        get => _calibrationData.Capacitance;
        set
        {
            _calibrationData.Capacitance = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SaveCapacitance));
            OnPropertyChanged(nameof(SaveAllSettings));
        }
    }

    public int Length
    {
        get => _calibrationData.Length;
        set
        {
            _calibrationData.Length = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SaveLength));
            OnPropertyChanged(nameof(SaveAllSettings));
        }
    }

    public int EffectiveLength
    {
        get => _calibrationData.EffectiveLength;
        set
        {
            _calibrationData.EffectiveLength = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SaveEffectiveLength));
            OnPropertyChanged(nameof(SaveAllSettings));
        }
    }

    /// <summary>
    /// Notifies only SaveAllSettings, because there is no separate save command for this text.
    /// </summary>
    public string TankUserInfo
    {
        get => _calibrationData.UserSensorInfo;
        set
        {
            _calibrationData.UserSensorInfo = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SaveAllSettings));
        }
    }
    
    /// <summary>
    /// Text after the part number as last read by ReadDevice. TankUserInfoChangedValue compares
    /// EditableSensorInfo against it.
    /// </summary>
    private string _backupUserSensorInfo = null!;
    private string _partNumber = null!;

    public string PartNumber
    {
        get => _partNumber;
        set
        {
            _partNumber = value;
            OnPropertyChanged();
        }
    }

    private string _editableSensorInfo = null!;

    public string EditableSensorInfo
    {
        get => _editableSensorInfo;
        set
        {
            _editableSensorInfo = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SaveAllSettings));
        }
    }
    
    private bool _isEmptyLevelChecked;
    /// <summary>
    /// Raising SetLevel makes the binding pick up a fresh command, whose CanExecute needs at least
    /// one of the two level boxes checked.
    /// </summary>
    public bool IsEmptyLevelChecked
    {
        get => _isEmptyLevelChecked;
        set
        {
            _isEmptyLevelChecked = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SetLevel));
        }
    }
    
    private bool _isFullLevelChecked;
    public bool IsFullLevelChecked
    {
        get => _isFullLevelChecked;
        set
        {
            _isFullLevelChecked = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SetLevel));
        }
    }
    
    /// <summary>
    /// Snapshot of the device values taken by ReadDevice. The *ChangedValue methods compare the
    /// edited values against it.
    /// </summary>
    private SensorData _backupSensorData = null!;

    private decimal _fullLevelCapacitance;

    /// <summary>
    /// Target capacitance in pF for a full-level calibration. A value of 0 makes SetMaxLevel use
    /// the device's own high reference instead of a computed one.
    /// </summary>
    public decimal FullLevelCapacitance
    {
        get => _fullLevelCapacitance;
        set
        {
            _fullLevelCapacitance = value;
            OnPropertyChanged();
        }
    }

    public Co2DataForFullCalibration DataForFullCalibration
    {
        get => _dataForFullCalibration;
        set
        {
            _dataForFullCalibration = value;
            OnPropertyChanged();
        }
    }


    private bool _isLoading;
    private bool _isInfoVisible;
    private bool _isLevelVisible;
    private DimesMemoryMessage _lastCalibration = null!;
    private ObservableCollection<string> _portComList = null!;
    /// <summary>
    /// Initialised from the saved application setting; the PortCom setter writes it back.
    /// </summary>
    private string _portCom = Properties.Settings.Default.DimesCo2Port;
    private bool _isConnected;
    private bool _fullCalibrationEnabled;

    private ObservableCollection<DimesMemoryMessage> _calibrationHistoryCollection = new();
    private readonly List<DimesMemoryMessage> _calibrationHistoryListTmp = new();
    private BpFullCalibrationStateEnum _fullCalibrationState;
    private BpEmptyCalibrationStateEnum _emptyCalibrationState;
    private ConnectionStateEnum _connectionState = ConnectionStateEnum.Disconnected;

    /// <summary>
    /// Status colour while idle. Connect and its error path replace it, and DisconnectAction
    /// restores this value.
    /// </summary>
    private string _connectionStatusColour = "#FF308CDC";

    private ReportData _co2ReportData = new();

    private LoadingDialog _loadingDialog = null!;
    private SaveSucceededDialog _successDialog = null!;

    private string _version = null!;

    public string Version
    {
        // ToString(3) keeps three version fields, e.g. 1.4.2 from 1.4.2.0. When the assembly has
        // no version, the fallback text is returned.
        get => Assembly.GetExecutingAssembly().GetName().Version?.ToString(3) ?? "Unknown version";
    }

    #region Data properties

    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            OnPropertyChanged();
        }
    }

    public bool IsInfoVisible
    {
        get => _isInfoVisible;
        set
        {
            _isInfoVisible = value;
            OnPropertyChanged();
        }
    }

    public bool IsLevelVisible
    {
        get => _isLevelVisible;
        set
        {
            _isLevelVisible = value;
            OnPropertyChanged();
        }
    }

    public bool FullCalibrationEnabled
    {
        get => _fullCalibrationEnabled;
        set
        {
            _fullCalibrationEnabled = value;
            OnPropertyChanged();
        }
    }

    public ObservableCollection<DimesMemoryMessage> CalibrationHistoryCollection
    {
        get => _calibrationHistoryCollection;
        set
        {
            _calibrationHistoryCollection = value;
            OnPropertyChanged();
        }
    }

    public BpFullCalibrationStateEnum FullCalibrationState
    {
        get => _fullCalibrationState;
        set
        {
            _fullCalibrationState = value;
            OnPropertyChanged();
        }
    }

    public BpEmptyCalibrationStateEnum EmptyCalibrationState
    {
        get => _emptyCalibrationState;
        set
        {
            _emptyCalibrationState = value;
            OnPropertyChanged();
        }
    }

    #endregion

    public ObservableCollection<byte> Messages
    {
        get => _messages;
        set
        {
            _messages = value;
            OnPropertyChanged();
        }
    }

    public DimesMeasureMessage MeasureMessage
    {
        get => _measureMessage;
        set
        {
            _measureMessage = value;
            OnPropertyChanged();
        }
    }

    public ConnectionStateEnum ConnectionState
    {
        get => _connectionState;
        set
        {
            _connectionState = value;
            OnPropertyChanged();
        }
    }

    public string ConnectionStatusColour
    {
        get => _connectionStatusColour;
        set
        {
            _connectionStatusColour = value;
            OnPropertyChanged();
        }
    }

    public DimesMemoryMessage LastCalibration
    {
        get => _lastCalibration;
        set
        {
            _lastCalibration = value;
            OnPropertyChanged();
        }
    }

    public ReportData Co2ReportData
    {
        get => _co2ReportData;
        set
        {
            _co2ReportData = value;
            OnPropertyChanged();
        }
    }

    public ObservableCollection<string> PortComList
    {
        get => _portComList;
        set
        {
            _portComList = value;
            OnPropertyChanged();
        }
    }

    public string PortCom
    {
        get => _portCom;
        set
        {
            _portCom = value;
            // Each assignment persists the port at once, so the next start opens with the same
            // selection.
            Properties.Settings.Default.DimesCo2Port = value;
            Properties.Settings.Default.Save();
            OnPropertyChanged();
        }
    }

    public ValueChangedData ValueChangedData
    {
        get => _valueChangedData;
        set
        {
            _valueChangedData = value;
            OnPropertyChanged();
        }
    }

    #region ICommand implementations

    ~CalibrationViewModel()
    {
        // Runs DisconnectAction when the instance is finalized, closing and disposing any CStic
        // that is still held.
        Disconnect.Execute(null);
    }

    public ICommand LoadedMain => new RelayCommand(() =>
    {
        // Setting SubView to Calibrate also switches CurrentDisplay to Values. The port list is
        // then filled in alphabetical order.
        ProductType = ProductTypeEnum.Co2;
        SubView = ReadInfoSubViewEnum.Calibrate;

        PortComList = new ObservableCollection<string>(SerialPort.GetPortNames().OrderBy(s => s));
    });

    /// <summary>
    /// Copies the device's sensor data into the editable values without raising notifications.
    /// _cstic is used without a null check, so a successful Connect must come first. GetSensorData
    /// is requested again for each field.
    /// </summary>
    public void InitializeValues()
    {
        _calibrationData.RelativePermittivity = _cstic!.GetSensorData().RelativePermitivity;
        _calibrationData.Capacitance = _cstic.GetSensorData().Capacitance;
        _calibrationData.Length = _cstic.GetSensorData().Length;
        _calibrationData.EffectiveLength = _cstic.GetSensorData().EffectiveLength;
        _calibrationData.Delta = _cstic.GetSensorData().Delta;
    }
    
    public ICommand ReturnClick => new RelayCommand(() =>
    {
        // Navigation is blocked while IsLoading is set, which happens during a level adjustment or
        // a port refresh.
        if (IsLoading) return;

        Locator.Main.ShowMainView.Execute(null);
    });

    public ICommand Connect => new RelayCommand(() =>
    {
        try
        {
            // A second Connect while a device is open does nothing.
            if (_cstic != null) return;

            ConnectionState = ConnectionStateEnum.Disconnected;

            // Clears the values of any earlier device before the new connection is made.
            Data = new CalibrationData();

            _cstic = new CStic(new SerialParameters()
            {
                PortCom = PortCom,
                Baudrate = 4800
            });

            _cstic.OpenConnection();

            // Reading the level proves that the link works and supplies the device serial number.
            // If either step throws, the catch below tears down the partial connection.
            var levelObject = _cstic.ReadLevel();

            _data.DeviceSerialNumber = levelObject.SerialNumber;

            _isConnected = true;
            ConnectionState = _isConnected ? ConnectionStateEnum.Connected : ConnectionStateEnum.Disconnected;
            ConnectionStatusColour = "#FF00AA00";
            
        }
        catch (Exception e)
        {
            try
            {
                // Cleanup errors are swallowed so that the user sees the original connection
                // error.
                DisconnectAction();
            }
            catch (Exception)
            {
                // ignored
            }

            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
            ConnectionStatusColour = "#FFFF0000";
            ConnectionState = _isConnected ? ConnectionStateEnum.Connected : ConnectionStateEnum.Disconnected;

            // Cleared so that the next Connect is not stopped by the early return.
            _cstic = null;
        }
    });
    
    private void DisconnectAction()
    {
        // IsLoading is cleared even when no device is open.
        IsLoading = false;
        if (_cstic == null)
        {
            return;
        }

        try
        {
            _cstic.CloseConnection();
            ConnectionStatusColour = "#FF308CDC";
        }
        finally
        {
            // Dispose runs even when CloseConnection throws.
            _cstic.Dispose();
        }
        _cstic = null;

        _isConnected = false;
        ConnectionState = ConnectionStateEnum.Disconnected;
    }

    public ICommand Disconnect => new RelayCommand(DisconnectAction);

    public ICommand ReadDeviceData => new RelayCommand(async () =>  
    { 
        if (_cstic == null)
        {
            MessageBox.Show("Please connect to your device (see \"Connection\")", "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
            return;
        }

        try
        {
            ShowLoadingDialog();
            // ReadDevice runs on a worker task while the UI awaits it. Exceptions from the task
            // come back through the await to the catch below, and the loading dialog closes either
            // way.
            await Task.Factory.StartNew(
                () =>
                {
                    ReadDevice();
                });
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
        finally
        {
            CloseLoadingDialog();
        }
    });

    /// <summary>
    /// Refreshes every displayed value from the device and resets the edit baseline. The
    /// calibration and save routines call it last so the screen matches what the device now holds.
    /// Exceptions go to the caller.
    /// </summary>
    private void ReadDevice()
    {
        try
        {
            var levelObject = _cstic?.ReadLevel();

            Data.Level = levelObject!.Level;
            // The adjusted level starts equal to the measured one, so CanAdjustLevel stays false
            // until the user edits it.
            _data.AdjustedLevel = levelObject!.Level;

            var sensorData = _cstic?.GetSensorData();
            // Becomes the baseline for change detection in the *ChangedValue methods.
            _backupSensorData = sensorData!;

            // Each chained assignment sets the editable property, with its notifications, and Data
            // to the same value.
            Data.Capacitance = Capacitance = sensorData!.Capacitance;
            // Full capacitance = (EffectiveLength / Length × (RelativePermitivity − 1) + 1) ×
            // Capacitance, rounded to 2 places. For example, 500/1000 × (2.0 − 1) + 1 = 1.5, and
            // times 100 gives 150.00. The cast to decimal keeps the length ratio from being cut
            // off by integer division.
            Data.FullCapacitance = Math.Round(((decimal)sensorData.EffectiveLength / sensorData.Length * (sensorData.RelativePermitivity - 1) + 1) *
                                              sensorData.Capacitance, 2);
            Data.EffectiveLength = EffectiveLength = sensorData.EffectiveLength;
            Data.Length = Length = sensorData.Length;
            Data.RelativePermittivity = RelativePermittivity = sensorData.RelativePermitivity;
            Data.Delta = sensorData.Delta;

            // The user text is held as a part number, one space, then the editable rest.
            Data.UserSensorInfo = _cstic!.GetString();

            // For example, "P100 tank A" gives PartNumber "P100" and editable text "tank A".
            // Without a space, IndexOf returns -1, so both parts take the whole text.
            PartNumber = Data.UserSensorInfo.Split(" ")[0];
            EditableSensorInfo = Data.UserSensorInfo[(Data.UserSensorInfo.IndexOf(" ") + 1)..];
            _backupUserSensorInfo = Data.UserSensorInfo[(Data.UserSensorInfo.IndexOf(" ") + 1)..];

            // From here on, edits made through CalibrationData also change Data, since both refer
            // to _data.
            _calibrationData = _data;

            // The fields are set directly and notified at the end, so the info panel shows instead
            // of the level panel.
            _isLevelVisible = false;
            _isInfoVisible = true;

            NumberOfAdjustments = _cstic.GetSettingsData()!.NumberOfAdjustments;
            NumberOfAdvancedSettings = _cstic.GetSettingsData()!.NumberOfAdvancedSettings;
            MaxSensorInfoLength = MAX_USER_SENSOR_INFO_LENGTH - PartNumber.Length;

            // The readings 999.9 and 999.8 are flagged to the view as invalid levels.
            ValueChangedData.IsInvalidLevel = _data.Level == 999.9M || _data.Level == 999.8M;

            OnPropertyChanged(nameof(IsLevelVisible));
            OnPropertyChanged(nameof(IsInfoVisible));
        }
        catch (Exception)
        {
            throw;
        }
    }

    public ICommand ReadLevel => new RelayCommand(async () =>
    {
        if (_cstic == null)
        {
            MessageBox.Show("Please connect to your device (see \"Connection\")", "Error",
                MessageBoxButton.OK,
                MessageBoxImage.Error);
            return;
        }

        try
        {
            ShowLoadingDialog();
            await Task.Factory.StartNew(
                () =>
                {
                    // Only the level and the current capacitance are refreshed, and the level
                    // panel replaces the info panel. The sensor baseline is left as it was.
                    var levelObject = _cstic?.ReadLevel();

                    _data.Level = levelObject!.Level;
                    _data.CurrentCapacitance = Math.Round(_cstic!.GetCurrentCapacity(), 2);

                    IsLevelVisible = true;
                    IsInfoVisible = false;

                    ValueChangedData.IsInvalidLevel = _data.Level == 999.9M || _data.Level == 999.8M;
                });
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
        finally
        {
            CloseLoadingDialog();
        }
    });

    public ICommand SetLevel => new RelayCommand(async () => { await ExecuteSetLevel(); }, CanSetLevel);
    private bool CanSetLevel() => _isEmptyLevelChecked || _isFullLevelChecked;

    public async Task ExecuteSetLevel()
    {
        if (_cstic == null)
        {
            MessageBox.Show("Please connect to your device (see \"Connection\")", "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
            return;
        }

        // The full capacitance must be 0 or within 50 to 800 pF. For example, 30 shows the warning
        // and stops, while 0 passes and makes SetMaxLevel use the device's own high reference.
        if (_isFullLevelChecked)
        {
            if (_fullLevelCapacitance is < 50 or > 800)
            {
                if (_fullLevelCapacitance != 0)
                {
                    MessageBox.Show("The full capacitance must be greater or equal than 50 and below or equal 800 pF.",
                        "Invalid capacitance", MessageBoxButton.OK, MessageBoxImage.Warning);

                    return;
                }
            }
        }

        // Empty level takes precedence when both boxes are checked, for the question and for the
        // action run below.
        var text = _isEmptyLevelChecked
            ? "Are you sure you want to perform an empty level calibration?"
            : "Are you sure you want to perform a full level calibration?";

        if (MessageBox.Show(text, "Confirm calibration",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) !=
            MessageBoxResult.Yes) return;

        try
        {
            ShowLoadingDialog();
            await Task.Factory.StartNew(
                () =>
                {
                    if (_isEmptyLevelChecked)
                    {
                        SetEmptyLevel();
                    }
                    else if (_isFullLevelChecked)
                    {
                        SetMaxLevel();
                    }
                });

            // The checks are cleared only after the task finished without throwing, so a failed
            // calibration leaves the selection and the full capacitance in place.
            if (_isEmptyLevelChecked)
            {
                IsEmptyLevelChecked = false;
                SuccessDialogDetail = "Empty level calibration completed!";
            }

            if (_isFullLevelChecked)
            {
                IsFullLevelChecked = false;
                FullLevelCapacitance = 0;
                SuccessDialogDetail = "Full level calibration completed!";
            }

            ShowSuccessDialog();
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
        finally
        {
            CloseLoadingDialog();
        }
    }

    /// <summary>
    /// Takes the current reading as the new empty-level reference. It sets the low user reference,
    /// applies user adjustments and counts one more advanced setting. It then writes the present
    /// capacitance, rounded to 2 places, and reads it back until the two match.
    /// </summary>
    public void SetEmptyLevel()
    {
        var tries = 0;
        _cstic?.SetLowUserReferenceCommand();
        _cstic?.SetUserAdjustments();
        _cstic?.SetAdvancedSettingCount((ushort)(_cstic.GetSettingsData()!.NumberOfAdvancedSettings + 1));
        Thread.Sleep(100);

        var capacitance = Math.Round(_cstic!.GetCurrentCapacity(), 2);
        // Makes up to 6 writes and stops as soon as the stored capacitance equals the rounded
        // value.
        do
        {
            _cstic.WriteSpecificData(capacitance, 2);
            Thread.Sleep(100);
            tries++;
        } while (_cstic.GetSensorData().Capacitance != capacitance && tries <= WRITE_TRIES);
        

        // Throws only when the retries ran out and the stored value still differs.
        if (tries > WRITE_TRIES && _cstic.GetSensorData().Capacitance != capacitance)
        {
            throw new ApplicationException("Impossible to update value. Please Try again.");
        }
        Thread.Sleep(100);
        ReadDevice();
    }

    /// <summary>
    /// Sets the full-level reference and lets the device compute the relative permittivity. That
    /// value is written back with the edited capacitance and lengths, and the advanced setting
    /// count is increased once the write is verified.
    /// </summary>
    public void SetMaxLevel()
    {
        if (_fullLevelCapacitance > 0)
        {
            try
            {
                var calibrationData = _cstic!.GetCalibrationData()!;

                // Maps the target capacitance linearly between the two stored calibration points
                // onto the RCx scale. For example, 200 pF (×10 = 2000) with low/high capacity
                // 1000/3000 and low/high RCx 400/800 gives (2000 − 1000) / 2000 × 400 + 400 = 600.
                var lowCalibrationCapacity = (decimal)calibrationData.LowCalibrationCapacity;
                var lowCalibrationCapacityRCx = (decimal)calibrationData.LowCalibrationCapacityRCx;

                var deltaCalibrationCapacity =
                    (decimal)(calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity);
                var deltaCalibrationCapacityRCx =
                    (decimal)(calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx);

                var calibrationRcx =
                    (ushort)Math.Round(((_fullLevelCapacitance * 10) - lowCalibrationCapacity) / deltaCalibrationCapacity *
                        deltaCalibrationCapacityRCx +
                        lowCalibrationCapacityRCx);

                _cstic!.SetHighUserReference(calibrationRcx);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
        else
        {
            _cstic!.SetHighUserReference();
        }

        // User adjustments are applied before the device is asked for the calculated permittivity.
        _cstic.SetUserAdjustments();
        var relativePermittivity = _cstic.SetCalculatedRelativePermitivity();

        // Validation data
        var triesRpValidation = 0;
        SensorData sensorValidation;
        // Writes until the device reports the permittivity rounded to 2 places, at most 6 times. A
        // value that still does not match after the loop throws.
        do
        {
            _cstic.WriteSensorData(new SensorData
            {
                RelativePermitivity = Math.Round(relativePermittivity, 2),
                Capacitance = _calibrationData.Capacitance,
                EffectiveLength = _calibrationData.EffectiveLength,
                Length = _calibrationData.Length
            });
            Thread.Sleep(100);
            triesRpValidation++;
            sensorValidation = _cstic.GetSensorData();
        } while (sensorValidation.RelativePermitivity != Math.Round(relativePermittivity, 2) &&
                 triesRpValidation <= WRITE_TRIES);

        if (sensorValidation.RelativePermitivity != Math.Round(relativePermittivity, 2))
        {
            throw new ApplicationException("Impossible to update value. Please Try again.");
        }

        // Counted only after the permittivity has been verified.
        _cstic.SetAdvancedSettingCount((ushort)(_cstic.GetSettingsData()!.NumberOfAdvancedSettings + 1));
        Thread.Sleep(50);

        ReadDevice();
    }

    /// <summary>
    /// Each save button runs SaveSettings. What gets written is decided by the change checks there,
    /// not by which button was pressed.
    /// </summary>
    public ICommand SaveRelativePermittivity => new RelayCommand(async () =>
    {
        await ExecuteSaveRelativePermittivity();
    }, CanSaveRelativePermittivity);

    public ICommand SaveCapacitance => new RelayCommand(async () =>
    {
        await ExecuteSaveCapacitance();
    }, CanSaveCapacitance);

    public ICommand SaveLength => new RelayCommand(async () =>
    {
        await ExecuteSaveLength();
    }, CanSaveLength);

    public ICommand SaveEffectiveLength => new RelayCommand(async () =>
    {
        await ExecuteSaveEffectiveLength();
    }, CanSaveEffectiveLength);

    public ICommand SaveAllSettings => new RelayCommand(async () => { await ExecuteSaveAllSettings(); },
        CanSaveAllSettings);

    /// <summary>
    /// Accepted ranges are all exclusive. Permittivity must be between 0 and 3, capacitance between
    /// 0 and 300, lengths between 0 and 5000, and effective length no greater than length. For
    /// example, EffectiveLength 1200 with Length 1000 disables its save.
    /// </summary>
    private bool CanSaveRelativePermittivity() => decimal.Zero < _calibrationData.RelativePermittivity &&
                                                  _calibrationData.RelativePermittivity < 3;

    private bool CanSaveCapacitance() =>
        decimal.Zero < _calibrationData.Capacitance && _calibrationData.Capacitance < 300;

    private bool CanSaveLength() => 0 < _calibrationData.Length && _calibrationData.Length < 5000;

    private bool CanSaveEffectiveLength() =>
        0 < _calibrationData.EffectiveLength &&
        _calibrationData.EffectiveLength < 5000 && _calibrationData.EffectiveLength <= _calibrationData.Length;

    /// <summary>
    /// Each *ChangedValue method compares one edited value with the baseline and returns the
    /// result. As a side effect it sets the matching flag and field colours in ValueChangedData, so
    /// every CanExecute check that calls it also refreshes the highlighting.
    /// </summary>
    private bool PermittivityChangedValue()
    {
        if (_calibrationData.RelativePermittivity != _backupSensorData.RelativePermitivity)
        {
            _valueChangedData.IsPermittivityChanged = true;
            _valueChangedData.PermittivityChangedBackgroundColour = "#004388";
            _valueChangedData.PermittivityChangedTextColour = "White";
            return true;
        }

        _valueChangedData.IsPermittivityChanged = false;
        _valueChangedData.PermittivityChangedBackgroundColour = "LightGray";
        _valueChangedData.PermittivityChangedTextColour = "Black";
        return false;
    }

    private bool CapacitanceChangedValue()
    {
        if (_calibrationData.Capacitance != _backupSensorData.Capacitance)
        {
            _valueChangedData.IsCapacitanceChanged = true;
            _valueChangedData.CapacitanceChangedBackgroundColour = "#004388";
            _valueChangedData.CapacitanceChangedTextColour = "White";
            return true;
        }

        _valueChangedData.IsCapacitanceChanged = false;
        _valueChangedData.CapacitanceChangedBackgroundColour = "LightGray";
        _valueChangedData.CapacitanceChangedTextColour = "Black";
        return false;
    }

    private bool LengthChangedValue()
    {
        if (_calibrationData.Length != _backupSensorData.Length)
        {
            _valueChangedData.IsLengthChanged = true;
            _valueChangedData.LengthChangedBackgroundColour = "#004388";
            _valueChangedData.LengthChangedTextColour = "White";
            return true;
        }

        _valueChangedData.IsLengthChanged = false;
        _valueChangedData.LengthChangedBackgroundColour = "LightGray";
        _valueChangedData.LengthChangedTextColour = "Black";
        return false;
    }

    private bool EffectiveLengthChangedValue()
    {
        if (_calibrationData.EffectiveLength != _backupSensorData.EffectiveLength)
        {
            _valueChangedData.IsEffectiveLengthChanged = true;
            _valueChangedData.EffectiveLengthChangedBackgroundColour = "#004388";
            _valueChangedData.EffectiveLengthChangedTextColour = "White";
            return true;
        }

        _valueChangedData.IsEffectiveLengthChanged = false;
        _valueChangedData.EffectiveLengthChangedBackgroundColour = "LightGray";
        _valueChangedData.EffectiveLengthChangedTextColour = "Black";
        return false;
    }

    private bool TankUserInfoChangedValue()
    {
        if (_editableSensorInfo != _backupUserSensorInfo)
        {
            _valueChangedData.IsTankSensorInfoChanged = true;
            _valueChangedData.TankSensorInfoChangedBackgroundColour = "#004388";
            _valueChangedData.TankSensorInfoChangedTextColour = "White";
            // Counts the characters left against the limit; e.g. a 5-character part number and 20
            // edited characters leave 14. It is only recalculated while the text differs from the
            // baseline.
            RemainingCharacters = MAX_USER_SENSOR_INFO_LENGTH - _partNumber.Length - _editableSensorInfo.Length;

            return true;
        }

        _valueChangedData.IsTankSensorInfoChanged = false;
        _valueChangedData.TankSensorInfoChangedBackgroundColour = "LightGray";
        _valueChangedData.TankSensorInfoChangedTextColour = "Black";
        return false;
    }

    private bool SettingsChangedValue()
    {
        // Uses | rather than || so that every check runs and every field's colour is updated.
        return PermittivityChangedValue() | CapacitanceChangedValue() | LengthChangedValue() |
               EffectiveLengthChangedValue();
    }

    /// <summary>
    /// | binds tighter than &amp;&amp;, so this reads: all four values are in range and at least
    /// one of the five fields changed. The | runs every change check, but the range checks
    /// short-circuit, so colours are not refreshed while a value is out of range.
    /// </summary>
    private bool CanSaveAllSettings() => CanSaveRelativePermittivity() && CanSaveCapacitance() && CanSaveLength() &&
                                         CanSaveEffectiveLength() && PermittivityChangedValue() |
                                         CapacitanceChangedValue() | LengthChangedValue() | EffectiveLengthChangedValue() | 
                                         TankUserInfoChangedValue();

    public async Task ExecuteSaveRelativePermittivity()
    {
        try
        {
            await SaveSettings("Permittivity");
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }
    
    public async Task ExecuteSaveCapacitance()
    {
        try
        {
            await SaveSettings("Capacitance");
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }
    
    public async Task ExecuteSaveLength()
    {
        try
        {
            // Saving a length also sets effective length equal to it, with no property
            // notification; RefreshLengthFields re-notifies such fields. For example, a baseline
            // of 1000/800 and a new length of 1200 make both values differ, so SaveSettings takes
            // the multi-change path.
            CalibrationData.EffectiveLength = CalibrationData.Length;
            await SaveSettings("Length");
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }
    
    public async Task ExecuteSaveEffectiveLength()
    {
        try
        {
            await SaveSettings("EffectiveLength");
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }

    public async Task ExecuteSaveAllSettings()
    {
        try
        {
            await SaveSettings("AllParameters");
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Builds the confirmation text from the five change checks and returns without asking when
    /// nothing differs from the baseline.
    /// </summary>
    public async Task SaveSettings(string changedParameter)
    {
        if (_cstic == null)
        {
            MessageBox.Show("Please connect to your device (see \"Connection\")", "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
            return;
        }

        // The flags are captured once here, and the task below branches on these values.
        var permittivityChanged = PermittivityChangedValue();
        var capacitanceChanged = CapacitanceChangedValue();
        var lengthChanged = LengthChangedValue();
        var effectiveLengthChanged = EffectiveLengthChangedValue();
        var tankUserInfoChanged = TankUserInfoChangedValue();
        
        var valueChangedList = new List<string>();
        if (permittivityChanged) valueChangedList.Add("relative permittivity");
        if (capacitanceChanged) valueChangedList.Add("capacitance");
        if (lengthChanged) valueChangedList.Add("length");
        if (effectiveLengthChanged) valueChangedList.Add("effective length");
        if (tankUserInfoChanged) valueChangedList.Add("tank user info");
        
        if (valueChangedList.Count == 0) return;
        
        string text;
        if (valueChangedList.Count == 1)
        {
            text = $"Are you sure you want to save the new {valueChangedList[0]}?";
        }
        else
        {
            // For example, three changes give "relative permittivity, capacitance and length".
            var lastElement = valueChangedList[^1];
            var allButLast = string.Join(", ", valueChangedList.GetRange(0, valueChangedList.Count - 1));
            text = $"Are you sure you want to save the new {allButLast} and {lastElement}?";
        }

        if (MessageBox.Show(text, "Confirm save",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) !=
            MessageBoxResult.Yes) return;

        try
        {
            ShowLoadingDialog();
            await Task.Factory.StartNew(
                () =>
                {
                    // The tank text is not counted because it is written separately afterwards.
                    // More than one numeric change rewrites all sensor data and redoes both the
                    // low and high reference calibrations. Exactly one change runs only the
                    // reference update that suits that field.
                    var numberOfActualChanges = (permittivityChanged ? 1 : 0) + (capacitanceChanged ? 1 : 0) +
                                                (lengthChanged ? 1 : 0) + (effectiveLengthChanged ? 1 : 0);
                    if (numberOfActualChanges > 1)
                    {
                        //Write data with forced values for Permittivity and Length
                        SensorDataUpdate();

                        //Low level calibrations
                        LowLevelCalibration();
                        //High level calibrations
                        HighLevelCalibration();

                        _cstic?.SetAdvancedSettingCount((ushort)(_cstic.GetSettingsData()!.NumberOfAdvancedSettings + 1));
                    }
                    else if (numberOfActualChanges == 1)
                    {
                        //Write data with forced values for Permittivity and Length
                        SensorDataUpdate();

                        // Priority order is permittivity, capacitance, length, then effective
                        // length. With a count of 1, the first true flag is the only one set.
                        if (permittivityChanged)
                        {
                            _cstic?.SetCalculatedHighUserReferenceExternalSettings
                            (
                                _calibrationData.RelativePermittivity,
                                _calibrationData.Length,
                                _calibrationData.EffectiveLength
                            );
                        }
                        else if (capacitanceChanged)
                        {
                            // The high reference is recomputed from the permittivity and lengths
                            // as they are now stored on the device.
                            var sensorData = _cstic.GetSensorData();
                            _cstic?.SetCalculatedHighUserReferenceExternalSettings
                            (
                                sensorData.RelativePermitivity,
                                sensorData.Length,
                                sensorData.EffectiveLength
                            );
                        }
                        else if (lengthChanged)
                        {
                            _cstic?.SetCalculatedHighUserReference();
                        }
                        else if (effectiveLengthChanged)
                        {
                            // When effective length differs from length, the device first computes
                            // a new permittivity, which then feeds the high reference calculation.
                            if (_calibrationData.EffectiveLength != _calibrationData.Length)
                            {
                                var relativePermittivity = _cstic?.SetCalculatedRelativePermitivity();
                                _cstic?.SetCalculatedHighUserReferenceExternalSettings(relativePermittivity!.Value,
                                    _calibrationData.Length, _calibrationData.EffectiveLength);
                            }
                            else
                            {
                                _cstic?.SetCalculatedHighUserReference();
                            }
                        }

                        HighLevelCalibration();

                        _cstic?.SetAdvancedSettingCount((ushort)(_cstic.GetSettingsData()!.NumberOfAdvancedSettings + 1));
                    }

                    if (tankUserInfoChanged)
                    {
                        //Write the sensor information after everything else is right
                        var updatedSensorInfo = PartNumber + " " + EditableSensorInfo;
                        // Uses the same layout of part number, one space and edited text that
                        // ReadDevice splits.
                        _cstic!.WriteString(updatedSensorInfo);
                    }

                    Thread.Sleep(50);
                    // The refresh resets the baseline, so all change flags clear after a
                    // successful save.
                    ReadDevice();
                });

            SuccessDialogDetail = "Sensor calibration completed!";
            ShowSuccessDialog();
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }
        finally
        {
            CloseLoadingDialog();
        }
    }

    /// <summary>
    /// Writes all four edited values and reads them back until SensorData.Equals reports a match,
    /// with at most 11 writes. Throws if the last read still differs.
    /// </summary>
    private void SensorDataUpdate()
    {
        var sensorDataToWrite = new SensorData
        {
            RelativePermitivity = _calibrationData.RelativePermittivity,
            Length = _calibrationData.Length,
            EffectiveLength = _calibrationData.EffectiveLength,
            Capacitance = _calibrationData.Capacitance
        };

        SensorData? sensorDataReaded;

        var tries = 0;
        do
        {
            _cstic?.WriteSensorData(sensorDataToWrite);
            Thread.Sleep(100);
            sensorDataReaded = _cstic?.GetSensorData();
            tries++;
        } while (!sensorDataReaded!.Equals(sensorDataToWrite) && tries <= WRITE_TRIES + 5);

        if (!sensorDataReaded!.Equals(sensorDataToWrite))
        {
            throw new ApplicationException("Impossible to update value. Please Try again.");
        }
    }

    private void LowLevelCalibration()
    {
        // Rebuilds the low references, then reads the calibration data after a short pause; the
        // result of that read is discarded.
        UpdateLowReferences();

        Thread.Sleep(100);
        _cstic!.GetCalibrationData();
    }

    // Low reference tasks
    private void UpdateLowReferences()
    {
        // Each round sets the OEM and user low references plus factory defaults, then checks that
        // the stored empty-level RCx and its user copy agree. After 3 rounds without agreement it
        // throws.
        var isEqual = false;
        var tries = 0;

        while (!isEqual && tries < VALIDATION_GET_TRIES)
        {
            _cstic!.SetLowOemReference();
            _cstic.SetLowUserReference();
            _cstic.SetFactoryDefaults();

            var emptyRcx = _cstic.GetCalibrationData().EmptyLevelRCx;
            var emptyUserRcx = _cstic.GetCalibrationData().EmptyLevelUserRCx;

            isEqual = emptyRcx.Equals(emptyUserRcx);
            tries++;
        }

        if (!isEqual)
        {
            throw new ApplicationException("Couldn't update the EEPROM values correctly. Please calibrate again");
        }
    }

    private void HighLevelCalibration()
    {
        // Same pattern as the low side, then a calibration read after a pause.
        UpdateHighReferences();
        Thread.Sleep(100);
        _cstic!.GetCalibrationData();
    }

    private void UpdateHighReferences()
    {
        var isEqual = false;
        var tries = 0;

        // Compares the full-level RCx with its user copy and allows up to 10 rounds before
        // throwing.
        while (!isEqual && tries < 10)
        {
            _cstic!.SetCalculatedHighOemReference();
            _cstic.SetCalculatedHighUserReference();
            _cstic.SetFactoryDefaults();


            var fullRcx = _cstic.GetCalibrationData().FullLevelRCx;
            var fullUserRcx = _cstic.GetCalibrationData().FullLevelUserRCx;

            isEqual = fullRcx.Equals(fullUserRcx);
            tries++;
        }

        if (!isEqual)
        {
            throw new ApplicationException("Couldn't update the EEPROM values correctly. Please calibrate again");
        }
    }

    private void TestNewCapacitance()
    {
        // Writes the edited values with the current capacitance every 200 ms until a sensor-data
        // read succeeds. There is no retry limit, and the value read back is not compared.
        var dataToWrite = Math.Round(_cstic!.GetCurrentCapacity(), 2);

        var newSensorData = new SensorData()
        {
            RelativePermitivity = _calibrationData.RelativePermittivity,
            Length = _calibrationData.Length,
            EffectiveLength = _calibrationData.EffectiveLength,
            Capacitance = dataToWrite
        };

        while (true)
        {
            _cstic.WriteSensorData(newSensorData);
            Thread.Sleep(200);

            try
            {
                _cstic.GetSensorData();
                break;
            }
            catch
            {
                // ignored
            }
        }
    }
    
    public ICommand ClearFields => new RelayCommand(async () =>
    {
        // Replaces the models and change flags with new instances. This also breaks the shared
        // reference between Data and CalibrationData until the next ReadDevice.
        Data = new CalibrationData();
        CalibrationData = new CalibrationData();

        ValueChangedData = new ValueChangedData();
    });

    public decimal AdjustedLevel
    {
        get => _data.AdjustedLevel;
        set
        {
            _data.AdjustedLevel = value;
            OnPropertyChanged();
            // Notifies AdjustLevel so that the new target is checked by CanAdjustLevel.
            OnPropertyChanged(nameof(AdjustLevel));
        }
    }

    public ICommand AdjustLevel => new RelayCommand(async () => { await ExecuteAdjustLevel(); }, CanAdjustLevel);

    /// <summary>
    /// Enabled for targets from 0 to 100 inclusive, and only when the target differs from the
    /// measured level. LevelValueChanged also colours the level field.
    /// </summary>
    private bool CanAdjustLevel() => _data.AdjustedLevel >= 0 && _data.AdjustedLevel <= 100 && LevelValueChanged();

    private bool LevelValueChanged()
    {
        if (_data.AdjustedLevel != _data.Level)
        {
            _valueChangedData.IsLevelChanged = true;
            _valueChangedData.LevelChangedBackgroundColour = "#004388";
            _valueChangedData.LevelChangedTextColour = "White";
            return true;
        }

        _valueChangedData.IsLevelChanged = false;
        _valueChangedData.LevelChangedBackgroundColour = "LightGray";
        _valueChangedData.LevelChangedTextColour = "Black";
        return false;
    }

    /// <summary>
    /// Re-notifies bindings after the lengths were changed on the model directly, as
    /// ExecuteSaveLength does.
    /// </summary>
    public void RefreshLengthFields()
    {
        OnPropertyChanged(nameof(Length));
        OnPropertyChanged(nameof(EffectiveLength));
        OnPropertyChanged(nameof(Data));
    }

    public async Task ExecuteAdjustLevel()
    {
        if (_cstic == null)
        {
            MessageBox.Show("Please connect to your device (see \"Connection\")", "Error", MessageBoxButton.OK,
                MessageBoxImage.Error);
            return;
        }

        if (MessageBox.Show($"Are you sure you want to adjust the level to {_data.AdjustedLevel}%?",
                "Confirm level adjustment",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) !=
            MessageBoxResult.Yes) return;

        // IsLoading also blocks ReturnClick while the adjustment runs.
        IsLoading = true;
        ShowLoadingDialog();

        var adjusted = await Task.Factory.StartNew(() =>
        {
            try
            {
                // decimal.ToInt32 drops the fraction toward zero, so 45.7 % is sent as 45.
                _cstic?.SetAdjustedLevelUserReference(decimal.ToInt32(_data.AdjustedLevel));
                _cstic?.SetUserAdjustments();
                // Increases the device's adjustment counter by one from the value it reports now.
                _cstic?.SetAdjustmentCount((ushort)(_cstic.GetSettingsData()!.NumberOfAdjustments + 1));

                ReadDevice();
                // Resetting the target to the newly measured level clears the change highlight.
                AdjustedLevel = _data.Level;
                return true;
            }
            catch (Exception e)
            {
                // Errors are shown from inside the task and returned as false, so the success
                // dialog is skipped. IsLoading and the loading dialog are still cleared below.
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        });
        if (adjusted)
        {
            SuccessDialogDetail = "Level adjustment completed!";
            ShowSuccessDialog();
        }
        IsLoading = false;
        CloseLoadingDialog();
    }

    public ICommand RefreshCOM => new RelayCommand(() =>
    {
        IsLoading = true;
        // IsLoading is set around the refresh, so ReturnClick is ignored while the list is
        // rebuilt.
        PortComList = new ObservableCollection<string>(SerialPort.GetPortNames().OrderBy(s => s));
        IsLoading = false;
    });

    private void ShowLoadingDialog()
    {
        // Creates a new dialog each time; CloseLoadingDialog closes only the most recently created
        // one.
        _loadingDialog = new LoadingDialog();
        _loadingDialog.Show();
    }

    private void CloseLoadingDialog()
    {
        _loadingDialog.Close();
    }

    private int _remainingCharacters;

    public int RemainingCharacters
    {
        get => _remainingCharacters;
        set
        {
            _remainingCharacters = value;
            OnPropertyChanged();
        }
    }

    private int _maxSensorInfoLength;

    public int MaxSensorInfoLength
    {
        get => _maxSensorInfoLength;
        set
        {
            _maxSensorInfoLength = value;
            OnPropertyChanged();
        }
    }

    private string _successDialogDetail = null!;

    public string SuccessDialogDetail
    {
        get => _successDialogDetail;
        set
        {
            _successDialogDetail = value;
            OnPropertyChanged();
        }
    }

    private void ShowSuccessDialog()
    {
        // Creates and shows a new dialog, which displays the text set in SuccessDialogDetail just
        // before.
        _successDialog = new SaveSucceededDialog();
        _successDialog.Show();
    }

    #endregion
}
