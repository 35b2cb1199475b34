/*
 * Large contract for one device that is also a thermometer. Many operations come in pairs, an
 * async Task form and a blocking form, but several have only one form, such as
 * ReadSigFoxTimeToMessageAsync, ReadSigFoxIdToString and WriteRealPressure. Groups cover firmware
 * and hardware versions, SigFox, Lora and Wave transmission control, identifiers and keys, NFC tag
 * reads, pressure, battery and analog reads, clip and lever inputs, RTC time, LEDs, modem power,
 * Modbus, silent and test modes, error counters and a software reset.
 */
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;
using System.Threading.Tasks;

namespace Zenvabex.Drivers.Core.Interfaces
{
    /// <summary>
    /// IThermometer already brings in IConnection, so implementers supply ReadTemperature along
    /// with the connection members.
    /// </summary>
    public interface IScaleUp : IThermometer, IConnection
    {
        Task<int> ReadFirmwareVersionAsync();
        int ReadFirmwareVersion();

        Task<int> ReadModemFirmwareVersionAsync();

        int ReadModemFirmwareVersion();

        Task ForceSigFoxSendAsync();

        void ForceSigFoxSend();

        Task ForceSigFoxSendLocalLoopMessageAsync();

        void ForceSigFoxSendLocalLoopMessage();

        Task ForceSigFoxReceiveLocalLoopMessageAsync();

        void ForceSigFoxReceiveLocalLoopMessage();

        /// <summary>
        /// Generic wave transmission controls. Separate SigFox and Lora wave sets follow, and only
        /// this set's end call has an async form.
        /// </summary>
        int ReadWaveTransmissionStatus();

        void ForceStartWaveTransmission();

        Task ForceEndWaveTransmissionAsync();

        void ForceEndWaveTransmission();

        Task<int> ReadSigFoxLocalLoopReceptionStatusAsync();
        int ReadSigFoxLocalLoopReceptionStatus();

        Task<int> ReadSigFoxTimeToMessageAsync();

        Task<int> ReadSigFoxIdAsync();

        int ReadSigFoxId();

        Task<int> ReadSigFoxNumberOfPendingMessageAsync();

        /// <summary>
        /// The string-typed SigFox identity and credential accessors below have no async forms; the
        /// int ReadSigFoxId pair sits above them.
        /// </summary>
        string ReadSigFoxIdToString();

        void WriteSigFoxId(string sigfoxId);

        string ReadSigFoxPac();

        void WriteSigFoxPac(string sigfoxPac);

        string ReadSigFoxKey();

        void WriteSigFoxKey(string sigfoxKey);

        int ReadSigfoxWaveTransmissionStatus();

        void ForceStartSigfoxWaveTransmission();

        void ForceEndSigfoxWaveTransmission();

        /// <summary>
        /// The device EUI is read-only here, while the application EUI and key can be both read and
        /// written.
        /// </summary>
        string ReadDeviceEui();

        string ReadApplicationEui();

        void WriteApplicationEui(string applicationEui);

        string ReadApplicationKey();

        void WriteApplicationKey(string applicationKey);

        int ReadLoraWaveTransmissionStatus();

        void ForceStartLoraWaveTransmission();

        void ForceEndLoraWaveTransmission();

        Task ForceNfcTagReadAsync();

        void ForceNfcTagRead();

        Task<int> ReadTagIdAsync();

        int ReadTagId();

        Task ForceAnalogReadAsync(int analogRead);

        void ForceAnalogRead(int analogRead);

        Task<double> ReadPressureAsync();

        double ReadPressure();

        Task<double> ReadBatteryAsync();

        double ReadBattery();

        Task<int> ReadHardwareVersionAsync();

        int ReadHardwareVersion();

        /// <summary>
        /// Takes a double pressure, matching the double type returned by the ReadPressure pair.
        /// </summary>
        void WriteRealPressure(double pressure);

        /// <summary>
        /// The four counters below are sync-only and return ints.
        /// </summary>
        int RebootCounter();

        int WDTReset();

        int LastSoftwareErrorCounter();

        int SoftwareErrorCounter();

        Task<int> ReadClipPinAsync();

        int ReadClipPin();

        Task<int> ReadClipStatusAsync();

        int ReadClipStatus();

        Task<int> ReadLeverPinAsync();

        int ReadLeverPin();

        Task<int> ReadLeverStatusAsync();
        int ReadLeverStatus();

        Task<int> ReadRtcTimeAsync();

        int ReadRtcTime();

        /// <summary>
        /// Each LED color has its own activate pair, while there is only one deactivate pair and it
        /// takes no color.
        /// </summary>
        Task ActivateRedLedAsync();

        void ActivateRedLed();

        Task ActivateGreenLedAsync();

        void ActivateGreenLed();

        Task ActivateBlueLedAsync();

        void ActivateBlueLed();

        Task DeactivateLedAsync();

        void DeactivateLed();

        /// <summary>
        /// Modem power has on, off and a status read, all sync-only.
        /// </summary>
        void TurnOnModemPower();

        void TurnOffModemPower();

        int ReadModemPower();

        /// <summary>
        /// The Modbus, silent and test toggles each come as async and sync pairs; only test mode
        /// has a read-back.
        /// </summary>
        Task ActivateModbusAsync();

        void ActivateModbus();

        Task DeactivateModbusAsync();

        void DeactivateModbus();

        Task ActivateSilentModeAsync();

        void ActivateSilentMode();

        Task DeactivateSilentModeAsync();

        void DeactivateSilentMode();

        Task ActivateTestModeAsync();

        void ActivateTestMode();

        Task DeactivateTestModeAsync();

        void DeactivateTestMode();

        int ReadTestMode();

        void ForceSoftwareReset(int valueToWrite);


    }
}
