/*
 * Each test gets a fresh CsticDevice with its default state and a CStic opened on the device's
 * pseudo-terminal at 4800 baud, because xUnit builds the class anew for each test and disposes it
 * afterwards. The expected numbers follow from the device's defaults: in-use empty and full RCx of
 * 12000 and 18480, a measured RCx of 15000, and sensor data Lt=500 Leff=450 Cs=120pF Er=1.6 D=0.5.
 * Factory points pair 100 pF with RCx 10000 and 300 pF with RCx 30000, so 1 pF is 100 RCx.
 */
using System.Globalization;
using Zenvabex.Drivers.Core.Common.ConnectionHandling;
using Zenvabex.Drivers.Core.Model;
using Zenvabex.Drivers.CSTIC.DeviceImplementation;
using Zenvabex.Drivers.CSTIC.Models;
using Zenvabex.Drivers.CSTIC.Models.Commands;
using Zenvabex.Drivers.CSTIC.Models.Parsers;
using Zenvabex.Stubs;
using Xunit;

namespace Zenvabex.Tests;

// The CSTIC driver's jobs, through CStic connected to the device stand-in as RALVELIX connects it.
public sealed class CsticTests : IDisposable
{
    /// <summary>
    /// This field initializer runs before the constructor body, so the device's port name already
    /// exists when CStic is built.
    /// </summary>
    private readonly CsticDevice _device = new();
    private readonly CStic _cstic;

    public CsticTests()
    {
        _cstic = new CStic(new SerialParameters { PortCom = _device.PortName, Baudrate = 4800 });
        _cstic.OpenConnection();
    }

    public void Dispose()
    {
        // The driver is disposed before the device whose pseudo-terminal it uses.
        _cstic.Dispose();
        _device.Dispose();
    }

    [Fact]
    public void ReadLevel_GivesTheSerialNumberAndTheLevelOfTheMeasuredRCx()
    {
        var level = _cstic.ReadLevel();
        Assert.Equal(CsticDevice.SerialNumber, level.SerialNumber);
        // The device computes (15000 - 12000) * 1000 / (18480 - 12000) = 462.96 and rounds it to
        // 463 tenths, which reads as 46.3 %.
        Assert.Equal(46.3M, level.Level);

        // This equals the in-use full reference, so the level is 1000 tenths, or 100 %.
        _device.MeasuredRCx = 18480;
        Assert.Equal(100M, _cstic.ReadLevel().Level);
    }

    [Fact]
    public void OpenAndClose_RaiseTheStatusEvent_AndAPortIsRequired()
    {
        var statuses = new List<ConnectionStatus>();
        // The handler is subscribed after the constructor has opened the port, so only the close
        // and reopen below are recorded.
        _cstic.OnConnectionStatusChanged += (_, status) => statuses.Add(status);

        _cstic.CloseConnection();
        Assert.False(_cstic.IsOpen);
        _cstic.OpenConnection();
        Assert.True(_cstic.IsOpen);
        Assert.Equal(new[] { ConnectionStatus.Closed, ConnectionStatus.Opened }, statuses);
        // Reading works again after the reopen, against the same device state.
        Assert.Equal(46.3M, _cstic.ReadLevel().Level);

        // The empty port is rejected by the constructor itself with a plain Exception, not by
        // OpenConnection.
        var error = Assert.Throws<Exception>(() => new CStic(new SerialParameters { PortCom = "" }));
        Assert.Equal("No COM port indicated", error.Message);
    }

    [Fact]
    public void SensorData_IsReadWrittenBackAndChangedFieldByField()
    {
        var read = _cstic.GetSensorData();
        // This Assert.Equal on a new SensorData passes only if SensorData compares by value.
        Assert.Equal(new SensorData { Length = 500, EffectiveLength = 450, Capacitance = 120M, RelativePermitivity = 1.6M, Delta = 0.5M }, read);

        var changed = new SensorData { Length = 600, EffectiveLength = 550, Capacitance = 130.5M, RelativePermitivity = 1.45M, Delta = 0.2M };
        // A caller whose culture writes decimals with a comma: the device is sent points, and the caller keeps its culture.
        var callerCulture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Assert.Equal("Lt=600 Leff=550 Cs=130.5pF Er=1.45 D=0.2", changed.GetSerializedSensorData());
        _cstic.WriteSensorData(changed);
        Assert.Equal(changed, _cstic.GetSensorData());

        // A field is written by its index: 1 is the relative permittivity and 3 is the length, as
        // the final comparison shows. Other fields keep their values.
        _cstic.WriteSpecificData(2.5M, 1);
        _cstic.WriteSpecificData(700, 3);
        Assert.Equal("de-DE", CultureInfo.CurrentCulture.Name);
        CultureInfo.CurrentCulture = callerCulture;
        Assert.Equal(new SensorData { Length = 700, EffectiveLength = 550, Capacitance = 130.5M, RelativePermitivity = 2.5M, Delta = 0.2M }, _cstic.GetSensorData());

        // WriteSpecificData reads the current sensor data first, so an unparsable string on the
        // device makes the write fail.
        _device.SensorData = "no sensor data";
        Assert.Contains("impossible to parse sensor data string", Assert.Throws<Exception>(() => _cstic.WriteSpecificData(2.5M, 1)).Message);
    }

    [Fact]
    public void UserString_IsReadAndWritten_UpToFortyCharacters()
    {
        Assert.Equal("PN-2041 Tank A", _cstic.GetString());

        // This string is 26 characters, within the 40 allowed.
        _cstic.WriteString("PN-2041 Tank B, north side");
        Assert.Equal("PN-2041 Tank B, north side", _cstic.GetString());

        // Forty-one characters throw ArgumentException, and the device keeps the earlier string.
        var error = Assert.Throws<ArgumentException>(() => _cstic.WriteString(new string('x', 41)));
        Assert.Equal("String length cannot exceed 40 characters", error.Message);
        Assert.Equal("PN-2041 Tank B, north side", _cstic.GetString());

        // An empty string round-trips as empty.
        _cstic.WriteString("");
        Assert.Equal("", _cstic.GetString());
    }

    [Fact]
    public void FirmwareData_IsRead()
    {
        Assert.Equal("CSTIC FW 2.14", _cstic.GetFirmwareData());
    }

    [Fact]
    public void CalibrationData_SettingsCounters_CurrentRCxAndCapacity_AreRead()
    {
        // Offsets 1 and 2 of the user section hold the adjustment and advanced-settings counts
        // read back below.
        _device.UserSection[1] = 3;
        _device.UserSection[2] = 5;

        var calibration = _cstic.GetCalibrationData();
        // These are words 1 to 6 and 9 to 12 of the device's calibration section, as its
        // constructor fills them.
        Assert.Equal((12000, 18480), (calibration.EmptyLevelOEMRCx, calibration.FullLevelOEMRCx));
        Assert.Equal((1000, 10000, 3000, 30000), (calibration.LowCalibrationCapacity, calibration.LowCalibrationCapacityRCx,
            calibration.HighCalibrationCapacity, calibration.HighCalibrationCapacityRCx));
        Assert.Equal((12000, 18480), (calibration.EmptyLevelRCx, calibration.FullLevelRCx));
        Assert.Equal((12000, 18480), (calibration.EmptyLevelUserRCx, calibration.FullLevelUserRCx));

        var settings = _cstic.GetSettingsData();
        Assert.Equal((3, 5), (settings.NumberOfAdjustments, settings.NumberOfAdvancedSettings));

        // This is the device's measured RCx, 15000.
        Assert.Equal(15000M, _cstic.GetCurrentRCx());
        // (15000 - 10000) / (30000 - 10000) * (300 pF - 100 pF) + 100 pF
        Assert.Equal(150M, _cstic.GetCurrentCapacity());
    }

    [Fact]
    public void EmptyAndFullLevelSequences_SetTheInUseAndUserReferencesAlike()
    {
        // The value lies below the factory empty reference, so the new empty references are told
        // apart from the defaults.
        _device.MeasuredRCx = 11000;
        // After this sequence the OEM, in-use and user empty references all hold the measured
        // 11000, as asserted below.
        _cstic.SetLowOemReference();
        _cstic.SetLowUserReference();
        _cstic.SetFactoryDefaults();
        var calibration = _cstic.GetCalibrationData();
        Assert.Equal(11000, calibration.EmptyLevelOEMRCx);
        Assert.Equal(11000, calibration.EmptyLevelRCx);
        Assert.Equal(calibration.EmptyLevelRCx, calibration.EmptyLevelUserRCx);
        // The measured RCx now equals the empty reference, so the level is 0.
        Assert.Equal(0M, _cstic.ReadLevel().Level);

        // Empty capacity 110 pF, times (450 / 500) * (1.6 - 1) + 1 = 1.54: 169.4 pF, RCx 16940.
        _cstic.SetCalculatedHighOemReference();
        _cstic.SetCalculatedHighUserReference();
        _cstic.SetFactoryDefaults();
        calibration = _cstic.GetCalibrationData();
        // RCx 11000 maps to 110 pF through the factory points, which gives the 169.4 pF in the
        // comment.
        Assert.Equal(16940, calibration.FullLevelOEMRCx);
        Assert.Equal(16940, calibration.FullLevelRCx);
        Assert.Equal(calibration.FullLevelRCx, calibration.FullLevelUserRCx);
    }

    [Fact]
    public void HighUserReference_IsSetThenTakenIntoUse_OrCalculatedFromItsOwnOrExternalSettings()
    {
        // Only the user full reference changes here; the in-use full RCx stays 18480 until
        // SetUserAdjustments runs.
        _cstic.SetHighUserReference(20000);
        Assert.Equal((18480, 20000), (_cstic.GetCalibrationData().FullLevelRCx, _cstic.GetCalibrationData().FullLevelUserRCx));

        _cstic.SetUserAdjustments();
        Assert.Equal(20000, _cstic.GetCalibrationData().FullLevelRCx);
        // (15000 - 12000) / (20000 - 12000) = 0.375, which reads as 37.5 %.
        Assert.Equal(37.5M, _cstic.ReadLevel().Level);

        // Empty capacity 120 pF, times (250 / 500) * (2 - 1) + 1 = 1.5: 180 pF, RCx 18000.
        _cstic.SetCalculatedHighUserReferenceExternalSettings(2M, 500, 250);
        // The arguments match the comment's permittivity 2, length 500 and effective length 250.
        Assert.Equal(18000, _cstic.GetCalibrationData().FullLevelUserRCx);

        // From the sensor's own settings: empty OEM capacity 120 pF, times 1.54: 184.8 pF, RCx 18480.
        _cstic.SetCalculatedHighUserReference();
        // This uses the device's own Lt=500, Leff=450 and Er=1.6, which give the factor 1.54.
        Assert.Equal(18480, _cstic.GetCalibrationData().FullLevelUserRCx);
    }

    [Fact]
    public void AdjustedLevel_IsTheLevelReadBack_WithinItsRange()
    {
        // With empty RCx 12000 and measured 15000, reading 60 % needs a full RCx of 12000 + 3000 /
        // 0.6 = 17000.
        _cstic.SetAdjustedLevelUserReference(60);
        _cstic.SetUserAdjustments();
        Assert.Equal(60M, _cstic.ReadLevel().Level);

        // Both 0 and 101 are rejected, so the accepted range excludes 0 and stops at 100.
        Assert.Throws<ArgumentException>(() => _cstic.SetAdjustedLevelUserReference(0));
        Assert.Throws<ArgumentException>(() => _cstic.SetAdjustedLevelUserReference(101));
    }

    [Fact]
    public void OemUserReferences_AreAdjustedByAPercentageOfTheirCapacity_WithinPlusOrMinus100()
    {
        // Empty capacity 120 pF + 10 %: 132 pF, RCx 13200.
        _cstic.AdjustLowOemUserReference(10);
        var calibration = _cstic.GetCalibrationData();
        // The adjusted value is written to both the in-use and the user empty references.
        Assert.Equal((13200, 13200), (calibration.EmptyLevelRCx, calibration.EmptyLevelUserRCx));

        // Full capacity 184.8 pF + 10 %: 203.28 pF, RCx 20328.
        _cstic.AdjustHighOemUserReference(10);
        calibration = _cstic.GetCalibrationData();
        Assert.Equal((20328, 20328), (calibration.FullLevelRCx, calibration.FullLevelUserRCx));

        // The bound is checked on the unrounded value, so 100.5 fails.
        var low = Assert.Throws<ArgumentException>(() => _cstic.AdjustLowOemUserReference(100.5));
        Assert.Equal("Argument must be between -100 and 100", low.Message);
        Assert.Throws<ArgumentException>(() => _cstic.AdjustHighOemUserReference(-101));
    }

    [Fact]
    public void AdjustmentAndAdvancedSettingCounts_AreWrittenToTheUserSection()
    {
        // The counts go to user-section offsets 1 and 2, which GetSettingsData reads back.
        _cstic.SetAdjustmentCount(4);
        _cstic.SetAdvancedSettingCount(7);

        var settings = _cstic.GetSettingsData();
        Assert.Equal((4, 7), (settings.NumberOfAdjustments, settings.NumberOfAdvancedSettings));
    }

    [Fact]
    public void RelativePermittivity_IsCalculatedFromCalibrationAndLengths_AndWritten()
    {
        // Halving the effective length to 250 doubles the length ratio used in the calculation.
        _device.SensorData = "Lt=500 Leff=250 Cs=120pF Er=1.6 D=0.5";

        // (500 / 250) * (184.8 pF / 120 pF - 1) + 1
        Assert.Equal(2.08M, Math.Round(_cstic.SetCalculatedRelativePermitivity(), 10));
        // The calculated value is also written to the device, as this read-back shows.
        Assert.Equal(2.08M, _cstic.GetSensorData().RelativePermitivity);
    }

    [Fact]
    public void Parsers_RejectWrongLengthWrongCodeAndBadChecksum()
    {
        // An RL frame is made by relabelling a ReadActualCRatioCommand frame with WithCode, and
        // its serial number survives the relabel.
        var level = WithCode("RL", new ReadActualCRatioCommand { SerialNumber = CsticDevice.SerialNumber }.GetRawCommand());
        Assert.Equal(CsticDevice.SerialNumber, new DeviceLevelStatusParser().Parse(level.ToList()).SerialNumber);

        var parser = new DeviceLevelStatusParser();
        Assert.Contains("expecting 8 bytes", Assert.Throws<Exception>(() => parser.Parse(level.Take(7).ToList())).Message);
        // With byte 1 set to 'A', the code and the checksum are both wrong, so the parser must
        // check the code before the checksum to give this message.
        Assert.Contains("command code", Assert.Throws<Exception>(() => parser.Parse(level.Select((b, i) => i == 1 ? (byte)'A' : b).ToList())).Message);
        // Changing byte 3 keeps the RL code, so only the checksum can fail.
        Assert.Contains("bad checksum", Assert.Throws<Exception>(() => parser.Parse(level.Select((b, i) => i == 3 ? (byte)1 : b).ToList())).Message);

        var word = new WriteWordCommand { Word = 5, SerialNumber = CsticDevice.SerialNumber }.GetRawCommand();
        var wordParser = new WriteWordParser();
        // A write-word answer is the 8-byte command echoed and then an 8-byte reply. A reply
        // carrying the same word matches the command itself, so the doubled frame is a valid
        // answer.
        Assert.Equal(5, wordParser.Parse(word.Concat(word).ToList()).Word);
        Assert.Contains("expecting 16 bytes", Assert.Throws<Exception>(() => wordParser.Parse(word.ToList())).Message);
        // A level frame in the second half does not answer a write-word command.
        Assert.Contains("response do not correspond", Assert.Throws<Exception>(() => wordParser.Parse(word.Concat(level).ToList())).Message);
        // Byte 15 is the last checksum byte of the second frame, so only a checksum differs.
        var badAnswer = word.Concat(word).Select((b, i) => i == 15 ? (byte)(b + 1) : b).ToList();
        Assert.Contains("bad command mirror checksum", Assert.Throws<Exception>(() => wordParser.Parse(badAnswer)).Message);

        var sensor = new ReadSensorDataCommand { SerialNumber = CsticDevice.SerialNumber }.GetRawCommand();
        // This string is not sensor data. Relabelled RT, it passes the code and checksum checks
        // and fails only in parsing.
        var text = WithCode("RT", new WriteStringCommand { String = "no sensor data", SerialNumber = CsticDevice.SerialNumber }.GetRawCommand());
        Assert.Contains("impossible to parse sensor data string", Assert.Throws<Exception>(() => new ReadSensorDataParser().Parse(sensor.Concat(text).ToList())).Message);
    }

    // A command's frame under another code, its checksum made anew.
    private static byte[] WithCode(string code, byte[] frame)
    {
        frame[0] = (byte)code[0];
        frame[1] = (byte)code[1];
        // This is the driver's checksum over every byte but the last two, stored high byte first.
        var checksum = Zenvabex.Drivers.CSTIC.Helpers.ChecksumHelper.ComputeChecksum(frame.Take(frame.Length - 2).ToArray());
        frame[^2] = (byte)(checksum >> 8);
        frame[^1] = (byte)checksum;
        return frame;
    }
}
