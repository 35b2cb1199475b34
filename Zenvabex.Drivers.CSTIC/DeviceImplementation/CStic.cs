/*
 * Drives a level-measuring device over a serial port. Each operation raises RTS, waits for the
 * level frame the device then sends to learn its serial number, sends commands addressed to that
 * number and reads fixed-length replies for the parser classes to decode. A reply is found by
 * sliding a two-byte window over the input until it decodes to the expected ASCII response code;
 * then a fixed count of further bytes is read. Memory writes take two steps, first setting a write
 * address, then sending a word, string or sensor record, with short sleeps between steps.
 * Calibration values are converted between RCx and capacity by straight-line interpolation between
 * two calibration points. The port must be opened with OpenConnection before any exchange, and
 * several setters chain the public readers, each of which runs and ends its own RTS cycle.
 */
using Zenvabex.Drivers.Core.Common.ConnectionHandling;
using Zenvabex.Drivers.Core.Interfaces.ConnectionHandling;
using Zenvabex.Drivers.Core.Model;
using Zenvabex.Drivers.CSTIC.DeviceAbstract;
using Zenvabex.Drivers.CSTIC.Models;
using Zenvabex.Drivers.CSTIC.Models.Commands;
using Zenvabex.Drivers.CSTIC.Models.Parsers;
using Zenvabex.Drivers.CSTIC.Models.Responses;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Zenvabex.Drivers.CSTIC.DeviceImplementation
{
    /// <summary>
    /// Holds one SerialPort for its whole life and reads every reply from its shared input stream,
    /// so calls that overlap on different threads would interleave their byte reads and break each
    /// other's frame scans.
    /// </summary>
    public class CStic : ICstic
    {
        #region Private properties

        /// <summary>
        /// Created and configured once in the constructor but left closed; Dispose disposes it.
        /// </summary>
        private SerialPort _serialPort;
        /// <summary>
        /// Base added to every offset passed to SetWriteAddressInternal, so offset 0x0B becomes
        /// address 0x500B and offset 80 becomes 0x5050.
        /// </summary>
        private ushort _factorySettingsSectionAddress;
        /// <summary>
        /// Base for SetWriteUserAddressInternal; because it is zero, the user offsets 0x01 and 0x02
        /// are sent as absolute addresses 0x0001 and 0x0002.
        /// </summary>
        private ushort _userSettingsSectionAddress;
        /// <summary>
        /// RCx captured by SetLowOemReference and reused by SetLowUserReference, which writes
        /// whatever was last captured here, or 0 if SetLowOemReference has not run on this
        /// instance.
        /// </summary>
        private ushort _rcx = 0;
        /// <summary>
        /// Empty-level capacity computed by AdjustLowOemUserReference; overwritten on each call and
        /// read only inside that method.
        /// </summary>
        private decimal _lowLevelCapacitanceValue = 0.0M;
        /// <summary>
        /// Full-level RCx computed by SetCalculatedHighOemReference and
        /// SetCalculatedHighUserReference; the value sent to the device is this decimal truncated
        /// by a ushort cast.
        /// </summary>
        private decimal _fullLevelRCx = 0.0M;

        #endregion Private properties

        #region Public properties

        /// <summary>
        /// False both when no port object exists and when the port is closed.
        /// </summary>
        public bool IsOpen => _serialPort?.IsOpen ?? false;

        /// <summary>
        /// Raised by OpenConnection and CloseConnection only when the port state actually changes,
        /// and on the thread that made the call.
        /// </summary>
        public event EventHandler<ConnectionStatus> OnConnectionStatusChanged;

        #endregion Public properties

        #region Constructor

        /// <summary>
        /// Only configures the port and does not open it, so OpenConnection must run before any
        /// exchange or SerialPort will throw.
        /// </summary>
        public CStic(SerialParameters parameters)
        {
            _serialPort = null;
            _factorySettingsSectionAddress = 0x5000;
            _userSettingsSectionAddress = 0;

            // A null or empty port name fails here, before any SerialPort is created.
            if (string.IsNullOrEmpty(parameters.PortCom))
                throw new Exception("No COM port indicated");

            // Both timeouts are 3000 ms, so each ReadByte in the frame scans throws
            // TimeoutException if the device stays silent for 3 s.
            _serialPort = new SerialPort(parameters.PortCom)
            {
                ReadTimeout = 3000
            };
            // Unset parameters fall back to 4800 baud, 8 data bits, no parity and one stop bit.
            _serialPort.BaudRate = parameters.Baudrate ?? 4800;
            _serialPort.WriteTimeout = 3000;
            _serialPort.DataBits = parameters.DataBits ?? 8;
            // The driver's Parity and StopBits values are cast to the System.IO.Ports enums by
            // number, so both enum pairs must keep matching numeric values.
            _serialPort.Parity = (System.IO.Ports.Parity?)parameters.Parity ?? System.IO.Ports.Parity.None;
            _serialPort.StopBits = (System.IO.Ports.StopBits?)parameters.StopBits ?? System.IO.Ports.StopBits.One;
        }

        #endregion Constructor

        #region Private methods

        /// <summary>
        /// Writes the whole raw command from the command object in one call; no reply is read here,
        /// and each caller runs its own frame scan afterwards.
        /// </summary>
        private void SendCommand(ICommand command)
        {
            var commandMessage = command.GetRawCommand();

            _serialPort.Write(commandMessage, 0, commandMessage.Length);
        }

        /// <summary>
        /// Reads the level frame the device sends while RTS is raised; callers raise RTS first.
        /// Returns the level and the serial number that every addressed command in this class
        /// needs.
        /// </summary>
        private DeviceLevelStatus ReadLevelInternal()
        {
            DeviceLevelStatusResponse response = new DeviceLevelStatusResponse();
            DeviceLevelStatusParser parser = new DeviceLevelStatusParser();

            List<byte> bytesAnswer = new List<byte>();
            byte b1 = 0;
            byte b2 = 0;
            string commandCode = String.Empty;

            // Sliding window: after each pass b1 and b2 hold the last two bytes read, and the loop
            // ends when they decode to the two-character response code. Bytes before the code are
            // dropped; if the code never arrives, ReadByte throws TimeoutException after 3 s of
            // silence.
            b2 = (byte)_serialPort.ReadByte();
            while (commandCode != response.Code)
            {
                b1 = b2;
                b2 = (byte)_serialPort.ReadByte();
                commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
            }

            // The parser receives the two code bytes followed by exactly six payload bytes, eight
            // bytes in all.
            bytesAnswer.Add(b1);
            bytesAnswer.Add(b2);
            for (int i = 0; i < 6; i++)
            {
                bytesAnswer.Add((byte)_serialPort.ReadByte());
            }

            // The response contains the response code and data bytes
            response = parser.Parse(bytesAnswer);  // Validate response code and receive each corresponding information from the bytes


            // Send all data back for showing
            var deviceLevelStatus = new DeviceLevelStatus
            {
                Level = response.Level,
                SerialNumber = response.SerialNumber
            };
            return deviceLevelStatus;
        }

        /// <summary>
        /// Sends the write-address command for a factory-section offset and consumes its eight-byte
        /// acknowledgement; the word, string or record write that follows stores data at this
        /// address.
        /// </summary>
        private void SetWriteAddressInternal(ushort serialNumber, ushort address)
        {
            var response = new SetWriteAddressResponse();
            var parser = new SetWriteAddressParser();

            // The offset is added to 0x5000 and cast to ushort, for example offset 2 becomes
            // 0x5002.
            SendCommand(new SetWriteAddressCommand
            {
                SerialNumber = serialNumber,
                Address = (ushort)(_factorySettingsSectionAddress + address)
            });

            List<byte> bytesAnswer = new List<byte>();

            byte b1 = 0;
            byte b2 = 0;
            string commandCode = String.Empty;

            // Same two-byte sync scan as ReadLevelInternal, here waiting for the address
            // acknowledgement code and skipping any bytes before it.
            b2 = (byte)_serialPort.ReadByte();
            while (commandCode != response.Code)
            {
                b1 = b2;
                b2 = (byte)_serialPort.ReadByte();
                commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
            }

            bytesAnswer.Add(b1);
            bytesAnswer.Add(b2);

            for (int i = 0; i < 6; i++)
            {
                bytesAnswer.Add((byte)_serialPort.ReadByte());
            }

            // The parsed value is not kept; reading the reply removes it from the input, so the
            // next exchange's scan starts after it.
            parser.Parse(bytesAnswer);
        }

        /// <summary>
        /// Same exchange as SetWriteAddressInternal but relative to the user settings base, so the
        /// offset reaches the device unchanged.
        /// </summary>
        private void SetWriteUserAddressInternal(ushort serialNumber, ushort address)
        {

            var response = new SetWriteAddressResponse();
            var parser = new SetWriteAddressParser();

            SendCommand(new SetWriteAddressCommand
            {
                SerialNumber = serialNumber,
                Address = (ushort)(_userSettingsSectionAddress + address)
            });

            List<byte> bytesAnswer = new List<byte>();

            byte b1 = 0;
            byte b2 = 0;
            string commandCode = String.Empty;
            // Scan for the acknowledgement code, then read six more bytes, the same eight-byte
            // frame as the factory-address reply.
            b2 = (byte)_serialPort.ReadByte();
            while (commandCode != response.Code)
            {
                b1 = b2;
                b2 = (byte)_serialPort.ReadByte();
                commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
            }

            bytesAnswer.Add(b1);
            bytesAnswer.Add(b2);

            for (int i = 0; i < 6; i++)
            {
                bytesAnswer.Add((byte)_serialPort.ReadByte());
            }

            parser.Parse(bytesAnswer);
        }

        /// <summary>
        /// Sends one 16-bit word to the address set by the preceding address call and reads its
        /// reply, the code plus 14 bytes, sixteen bytes in all.
        /// </summary>
        private void WriteWordInternal(ushort serialNumber, ushort wordToWrite)
        {
            WriteWordResponse response = new WriteWordResponse();
            WriteWordParser parser = new WriteWordParser();

            SendCommand(new WriteWordCommand
            {
                SerialNumber = serialNumber,
                Word = wordToWrite,
            });

            List<byte> bytesAnswer = new List<byte>();

            byte b1 = 0;
            byte b2 = 0;
            string commandCode = String.Empty;

            b2 = (byte)_serialPort.ReadByte();
            while (commandCode != response.Code)
            {
                b1 = b2;
                b2 = (byte)_serialPort.ReadByte();
                commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
            }

            bytesAnswer.Add(b1);
            bytesAnswer.Add(b2);
            // Fourteen payload bytes, longer than the six-byte address acknowledgement; a count
            // that does not match the device reply would leave bytes behind or block until
            // timeout.
            for (int i = 0; i < 14; i++)
            {
                bytesAnswer.Add((byte)_serialPort.ReadByte());
            }

            // The response contains the response code and data bytes
            response = parser.Parse(bytesAnswer);  // Validate response code and receive information from the bytes
        }

        /// <summary>
        /// Reads the calibration memory block, a 54-byte reply, and copies the parsed OEM, user,
        /// in-use and calibration-point values into a new CalibrationMemorySection.
        /// </summary>
        private CalibrationMemorySection ReadCalibrationMemorySectionInternal(ushort serialNumber)
        {
            var response = new ReadCalibrationMemorySectionResponse();
            var parser = new ReadMemoryBlocParser();

            SendCommand(new ReadCalibrationMemorySectionCommand
            {
                SerialNumber = serialNumber
            });

            List<byte> bytesAnswer = new List<byte>();
            byte b1 = 0;
            byte b2 = 0;
            string commandCode = String.Empty;

            b2 = (byte)_serialPort.ReadByte();
            while (commandCode != response.Code)
            {
                b1 = b2;
                b2 = (byte)_serialPort.ReadByte();
                commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
            }

            bytesAnswer.Add(b1);
            bytesAnswer.Add(b2);

            // Fifty-two bytes follow the two code bytes.
            for (int i = 0; i < 52; i++)
            {
                bytesAnswer.Add((byte)_serialPort.ReadByte());
            }

            var parsedResponse = parser.Parse(bytesAnswer);

            var calibrationMemorySection = new CalibrationMemorySection
            {
                LowLevelOemRCx = parsedResponse.LowLevelOemRCx,
                HighLevelOemRCx = parsedResponse.HighLevelOemRCx,
                LowLevelUserRCx = parsedResponse.LowLevelUserRCx,
                HighLevelUserRCx = parsedResponse.HighLevelUserRCx,
                CurrentlyInUseLowLevelUserRCx = parsedResponse.CurrentlyInUseLowLevelUserRCx,
                CurrentlyInUseHighLevelUserRCx = parsedResponse.CurrentlyInUseHighLevelUserRCx,
                LowCalibrationCapacity = parsedResponse.LowCalibrationCapacity,
                LowCalibrationCapacityRCx = parsedResponse.LowCalibrationCapacityRCx,
                HighCalibrationCapacity = parsedResponse.HighCalibrationCapacity,
                HighCalibrationCapacityRCx = parsedResponse.HighCalibrationCapacityRCx
            };
            return calibrationMemorySection;
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Does nothing when the port is already open, so calling it twice raises Opened only once.
        /// </summary>
        public void OpenConnection()
        {
            if (_serialPort == null || _serialPort.IsOpen)
                return;
            _serialPort.Open();
            // Drains and prints whatever input has already arrived, so later frame scans start
            // from input received after the open.
            Console.WriteLine("When open " + _serialPort.ReadExisting());

            OnConnectionStatusChanged?.Invoke(this, ConnectionStatus.Opened);
        }

        /// <summary>
        /// Does nothing when the port is already closed, so Closed is raised only on a real
        /// transition.
        /// </summary>
        public void CloseConnection()
        {
            if (_serialPort == null || !_serialPort.IsOpen)
                return;
            _serialPort.Close();

            OnConnectionStatusChanged?.Invoke(this, ConnectionStatus.Closed);
        }

        public void Dispose()
        {
            // Closes first, so subscribers see Closed before the port object is disposed.
            CloseConnection();
            _serialPort?.Dispose();
        }

        /// <summary>
        /// <para>* Reading level indication</para>
        /// <para>With RTS enabled, the device sends its level indication, which is read and parsed</para>
        /// </summary>
        /// <returns>Returns a <see cref="DeviceLevelStatus"/> with the level and serial number of the device</returns>
        public DeviceLevelStatus ReadLevel()
        {
            // RTS is raised only for this one frame read. The input buffer is not flushed first,
            // so a level frame still buffered from earlier can be the one returned.
            _serialPort.RtsEnable = true;
            DeviceLevelStatus response = ReadLevelInternal();
            _serialPort.RtsEnable = false;

            return response;
        }

        /// <summary>
        /// <para>* Setting the adjustment count</para>
        /// <para>Writes the count at offset 0x01 of the user settings section. Requires RTS.</para>
        /// <para>For the advanced setting count, refer to <see cref="SetAdvancedSettingCount(ushort)"/></para>
        /// </summary>
        public void SetAdjustmentCount(ushort adjustmentCount)
        {
            try
            {
                // Discarding buffered input before raising RTS makes the scan find a level frame
                // sent after this point instead of one left over from an earlier exchange.
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                // The serial number comes from this frame; the 20 ms and 50 ms pauses separate the
                // level read, the address set and the word write.
                DeviceLevelStatus deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                // Offset 0x01 of the user section, absolute address 0x0001.
                SetWriteUserAddressInternal(deviceLevelStatus.SerialNumber, 0x01);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, adjustmentCount);
            }
            finally
            {
                // RTS is dropped even when a read times out or parsing throws, so the next call
                // starts with the line lowered.
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// <para>* Setting the advanced setting count</para>
        /// <para>Writes the count at offset 0x02 of the user settings section. Requires RTS.</para>
        /// <para>For the adjustment count, refer to <see cref="SetAdjustmentCount(ushort)"/></para>
        /// </summary>
        public void SetAdvancedSettingCount(ushort advancedSettingCount)
        {
            try
            {
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                DeviceLevelStatus deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                // Offset 0x02 of the user section, next to the adjustment count written by
                // SetAdjustmentCount.
                SetWriteUserAddressInternal(deviceLevelStatus.SerialNumber, 0x02);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, advancedSettingCount);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Stores the live RCx as the low OEM reference at factory offset 0x01 (0x5001), and keeps
        /// the same value in _rcx for SetLowUserReference.
        /// </summary>
        public void SetLowOemReference()
        {
            try
            {
                // Must run before RTS is raised here, because GetCurrentRCx runs its own RTS cycle
                // and lowers RTS at its end. The ushort cast truncates, so 1234.9 becomes 1234,
                // and a value outside 0..65535 throws OverflowException.
                _rcx = (ushort)GetCurrentRCx();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(deviceLevelStatus.SerialNumber, 0x01);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, _rcx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Writes _rcx to factory offset 0x0B without reading the sensor, so the value stored is
        /// the one captured by the latest SetLowOemReference call on this instance.
        /// </summary>
        public void SetLowUserReference()
        {
            try
            {
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                DeviceLevelStatus deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(deviceLevelStatus.SerialNumber, 0x0B);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, _rcx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Scales the empty-level capacity by a percentage and writes the matching RCx to factory
        /// offsets 0x09 and 0x0B, using a separate RTS cycle and a fresh level frame for each
        /// write.
        /// </summary>
        public void AdjustLowOemUserReference(double percentage)
        {
            try
            {
                // Both ends are accepted: -100 brings the capacity to zero and +100 doubles it.
                if (percentage < -100.0D || percentage > 100.0D)
                {
                    throw new ArgumentException("Argument must be between -100 and 100");
                }

                // Get calibration data and convert to decimal for precision
                CalibrationData calibrationData = GetCalibrationData();
                // GetCalibrationData has already finished its own RTS cycle here, before any of
                // this method's writes start.
                decimal lowRCx = calibrationData.LowCalibrationCapacityRCx;
                decimal highRCx = calibrationData.HighCalibrationCapacityRCx;
                decimal lowCapacity = calibrationData.LowCalibrationCapacity;
                decimal highCapacity = calibrationData.HighCalibrationCapacity;
                decimal capacityRange = highCapacity - lowCapacity;
                decimal rcxRange = highRCx - lowRCx;

                // Checking both spans here prevents DivideByZeroException in the two
                // interpolations below.
                if (rcxRange == 0 || capacityRange == 0)
                {
                    throw new InvalidOperationException("Invalid calibration data: capacitance or RCx range is zero.");
                }

                // Maps EmptyLevelRCx onto the capacity line. With calibration points (RCx 1000,
                // capacity 100) and (3000, 500), EmptyLevelRCx 2000 gives (1000/2000)*400+100 =
                // 300.
                _lowLevelCapacitanceValue = (calibrationData.EmptyLevelRCx - lowRCx) / rcxRange * capacityRange + lowCapacity;
                // Calculate current capacitance using calibration data
                decimal adjustedCapacity = _lowLevelCapacitanceValue + (decimal)(percentage / 100.0) * _lowLevelCapacitanceValue;

                // Calculate the adjusted RCx using the linear relationship
                decimal adjustedRCx = ((adjustedCapacity - lowCapacity) / capacityRange * rcxRange) + lowRCx;

                // Clamp adjusted RCx to valid range (0-65535 for ushort)
                if (adjustedRCx < 0m) adjustedRCx = 0m;
                // Clamping keeps the later ushort cast in range. Continuing the example with +10
                // %: 300 becomes 330, and (230/400)*2000+1000 gives an RCx of 2150.
                if (adjustedRCx > 65535m) adjustedRCx = 65535m;

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                DeviceLevelStatus deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(deviceLevelStatus.SerialNumber, 0x09);
                Thread.Sleep(50);
                // Math.Round on a decimal rounds halves to even, so 2150.5 becomes 2150 and 2151.5
                // becomes 2152.
                WriteWordInternal(deviceLevelStatus.SerialNumber, (ushort)Math.Round(adjustedRCx));
                // Between the two writes RTS is dropped, input is flushed and RTS is raised again,
                // so a new level frame comes before the second address and write pair.
                Thread.Sleep(100);
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                // The same RCx goes to offset 0x0B, the offset SetLowUserReference and
                // SetLowUserReferenceCommand write.
                SetWriteAddressInternal(deviceLevelStatus.SerialNumber, 0x0B);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, (ushort)Math.Round(adjustedRCx));
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }
        /// <summary>
        /// Full-level counterpart of AdjustLowOemUserReference: maps FullLevelRCx to a capacity,
        /// scales it by the percentage and writes the resulting RCx to offsets 0x0A and 0x0C.
        /// </summary>
        public void AdjustHighOemUserReference(double percentage)
        {
            try
            {
                if (percentage < -100.0D || percentage > 100.0D)
                {
                    throw new ArgumentException("Argument must be between -100 and 100");
                }

                // Get calibration data and convert to decimal for precision
                CalibrationData calibrationData = GetCalibrationData();
                decimal lowRCx = calibrationData.LowCalibrationCapacityRCx;
                decimal highRCx = calibrationData.HighCalibrationCapacityRCx;
                decimal lowCapacity = calibrationData.LowCalibrationCapacity;
                decimal highCapacity = calibrationData.HighCalibrationCapacity;
                decimal capacityRange = highCapacity - lowCapacity;
                decimal rcxRange = highRCx - lowRCx;

                if (rcxRange == 0 || capacityRange == 0)
                {
                    throw new InvalidOperationException("Invalid calibration data: capacitance or RCx range is zero.");
                }


                // Kept in a local rather than a field. With the calibration points of the low
                // example and FullLevelRCx 2500: (1500/2000)*400+100 = 400; at -25 % this becomes
                // 300, which maps back to RCx 2000.
                decimal fullLevelCapacity = (calibrationData.FullLevelRCx - lowRCx) / rcxRange * capacityRange + lowCapacity;
                // Calculate current capacitance using calibration data
                decimal adjustedCapacity = fullLevelCapacity + (decimal)(percentage / 100.0) * fullLevelCapacity;

                // Calculate the adjusted RCx using the linear relationship
                decimal adjustedRCx = ((adjustedCapacity - lowCapacity) / capacityRange * rcxRange) + lowRCx;

                // Clamp adjusted RCx to valid range (0-65535 for ushort)
                if (adjustedRCx < 0m) adjustedRCx = 0m;
                // When the calibration line sits far from zero, a large negative or positive
                // percentage can push the RCx below 0 or above 65535, and clamping keeps the cast
                // valid.
                if (adjustedRCx > 65535m) adjustedRCx = 65535m;

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                DeviceLevelStatus deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                // First write goes to factory offset 0x0A (0x500A).
                SetWriteAddressInternal(deviceLevelStatus.SerialNumber, 0x0A);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, (ushort)Math.Round(adjustedRCx));
                Thread.Sleep(100);
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(20);
                // Second write goes to 0x0C, the same offset the SetHighUserReference overloads
                // write.
                SetWriteAddressInternal(deviceLevelStatus.SerialNumber, 0x0C);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, (ushort)Math.Round(adjustedRCx));
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }
        /// <summary>
        /// Same scale-and-map calculation as the Adjust methods, returned as a rounded ushort. With
        /// a zero span it cannot interpolate, so it returns lowRCx when baseCapacity equals the low
        /// calibration capacity and highRCx otherwise; for example, base 100 with lowCapacity 100
        /// returns lowRCx.
        /// </summary>
        private static ushort ComputeAdjustedRcx(decimal baseCapacity, CalibrationData calibrationData, double percentage)
        {
            decimal lowRCx = calibrationData.LowCalibrationCapacityRCx;
            decimal highRCx = calibrationData.HighCalibrationCapacityRCx;
            decimal lowCapacity = calibrationData.LowCalibrationCapacity;
            decimal highCapacity = calibrationData.HighCalibrationCapacity;
            decimal capacityRange = highCapacity - lowCapacity;
            decimal rcxRange = highRCx - lowRCx;
            if (capacityRange == 0 || rcxRange == 0)
            {
                // Fallback if calibration data is invalid
                decimal fallback = (baseCapacity == lowCapacity ? lowRCx : highRCx);
                return (ushort)Math.Round(fallback);
            }
            // The percentage is divided as a double and then converted to decimal, so 10 becomes
            // 0.1 and a base of 300 becomes 330.
            decimal newCapacity = baseCapacity + (decimal)(percentage / 100.0) * baseCapacity;
            decimal adjustedRCx = ((newCapacity - lowCapacity) / capacityRange * rcxRange) + lowRCx;
            if (adjustedRCx < 0m) adjustedRCx = 0m;
            if (adjustedRCx > 65535m) adjustedRCx = 65535m;
            // Rounding happens after clamping, so the rounded value stays within 0..65535 and the
            // cast cannot overflow.
            return (ushort)Math.Round(adjustedRCx);
        }
        /// <summary>
        /// Same write as SetLowUserReference, offset 0x0B, but it stores the live RCx instead of
        /// _rcx and leaves _rcx unchanged.
        /// </summary>
        public void SetLowUserReferenceCommand()
        {
            try
            {
                // Read before RTS is raised, since GetCurrentRCx runs and ends its own RTS cycle;
                // the cast drops the fraction.
                ushort currentRCx = (ushort)GetCurrentRCx();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus deviceStatus = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(deviceStatus.SerialNumber, 0x0B);
                Thread.Sleep(50);
                WriteWordInternal(deviceStatus.SerialNumber, currentRCx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Stores the live RCx as the high OEM reference at factory offset 2 (0x5002).
        /// </summary>
        public void SetHighOemReference()
        {
            try
            {
                ushort currentRcx = (ushort)GetCurrentRCx();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(level.SerialNumber, 2);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, currentRcx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Overload that writes a value supplied by the caller to the same offset instead of
        /// reading the sensor.
        /// </summary>
        public void SetHighOemReference(ushort rcx)
        {
            try
            {
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(level.SerialNumber, 2);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, rcx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Calculates a full-level RCx from the OEM low reference in device memory and the sensor
        /// geometry, then writes it to factory offset 2.
        /// </summary>
        public void SetCalculatedHighOemReference()
        {
            try
            {
                // The sensor and calibration reads each run a complete RTS cycle of their own; the
                // 50 ms pause separates them.
                SensorData sensorData = GetSensorData();
                Thread.Sleep(50);
                CalibrationData calibrationData = GetCalibrationData();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                // Read inside this method's RTS cycle, using the serial number from the frame just
                // received.
                CalibrationMemorySection calibrationMemorySection = ReadCalibrationMemorySectionInternal(level.SerialNumber);

                // Convert decimal intermediates properly
                decimal rcxRange = calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx;
                decimal capacityRange = calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity;

                // Checked before the divisions below, which would otherwise throw
                // DivideByZeroException.
                if (rcxRange == 0 || capacityRange == 0)
                    throw new InvalidOperationException("Invalid calibration data: capacitance or RCx range is zero.");

                // Length is the divisor of the geometry ratio. An EffectiveLength of 0 is allowed
                // and gives a ratio of 1, so the full capacity equals the empty one.
                if (sensorData.Length == 0)
                    throw new InvalidOperationException("Invalid sensor data: sensor length is zero.");

                // The empty-level capacity comes from LowLevelOemRCx in device memory, not from
                // CalibrationData.EmptyLevelRCx.
                decimal emptyLevelCapacity = (calibrationMemorySection.LowLevelOemRCx - calibrationData.LowCalibrationCapacityRCx) / rcxRange * capacityRange + calibrationData.LowCalibrationCapacity;
                // Full-to-empty capacity ratio: an effective length of 800 out of 1000 with
                // permittivity 3 gives 0.8*2+1 = 2.6.
                decimal capacitance = ((decimal)sensorData.EffectiveLength / sensorData.Length) * (sensorData.RelativePermitivity - 1M) + 1M;
                // Scales the empty capacity by that ratio and maps it back to RCx: empty 300 with
                // points (1000,100) and (3000,500) gives 300*2.6 = 780, then (680/400)*2000+1000 =
                // 4400. The later ushort cast truncates and throws OverflowException outside
                // 0..65535.
                _fullLevelRCx = ((emptyLevelCapacity * capacitance - calibrationData.LowCalibrationCapacity) / capacityRange) * rcxRange + calibrationData.LowCalibrationCapacityRCx;

                // The read cycle is closed and a new one opened, so the write sequence starts from
                // a fresh level frame.
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                level = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(level.SerialNumber, 2);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, (ushort)_fullLevelRCx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Same calculation as SetCalculatedHighOemReference, but writes to offset 12 (0x500C). A
        /// zero span or a zero sensor length shows up as DivideByZeroException from the decimal
        /// divisions.
        /// </summary>
        public void SetCalculatedHighUserReference()
        {
            try
            {
                SensorData sensorData = GetSensorData();
                Thread.Sleep(50);
                CalibrationData calibrationData = GetCalibrationData();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                CalibrationMemorySection calibrationMemorySection = ReadCalibrationMemorySectionInternal(level.SerialNumber);
                decimal rcxRange = calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx;
                decimal capacityRange = calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity;
                // Like the OEM variant, this uses LowLevelOemRCx from memory as the empty level.
                decimal emptyLevelCapacity = (calibrationMemorySection.LowLevelOemRCx - calibrationData.LowCalibrationCapacityRCx) / rcxRange * capacityRange + calibrationData.LowCalibrationCapacity;
                decimal capacitance = ((decimal)sensorData.EffectiveLength / sensorData.Length) * (sensorData.RelativePermitivity - 1M) + 1M;
                _fullLevelRCx = ((emptyLevelCapacity * capacitance - calibrationData.LowCalibrationCapacity) / capacityRange) * rcxRange + calibrationData.LowCalibrationCapacityRCx;
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                level = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(level.SerialNumber, 12);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, (ushort)_fullLevelRCx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Variant that takes permittivity, length and effective length from the caller instead of
        /// the device, and bases the empty level on the in-use low user RCx from memory.
        /// </summary>
        public void SetCalculatedHighUserReferenceExternalSettings(decimal relativePermitivity, int length, int effectiveLength)
        {
            try
            {
                SensorData sensorData = GetSensorData();
                Thread.Sleep(50);
                CalibrationData calibrationData = GetCalibrationData();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                CalibrationMemorySection calibrationMemorySection = ReadCalibrationMemorySectionInternal(level.SerialNumber);
                // Empty capacity from CurrentlyInUseLowLevelUserRCx via the calibration line; the
                // spans are computed inline rather than held in locals.
                decimal emptyLevelCapacity = (calibrationMemorySection.CurrentlyInUseLowLevelUserRCx - calibrationData.LowCalibrationCapacityRCx) / (decimal)(calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx) * (calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity) + calibrationData.LowCalibrationCapacity;
                // A length of 0 throws DivideByZeroException; length 1000, effective length 500
                // and permittivity 5 give 0.5*4+1 = 3.
                decimal capacitance = ((decimal)effectiveLength / length) * (relativePermitivity - 1M) + 1M;
                // The result stays in a local, so this variant leaves _fullLevelRCx unchanged.
                decimal fullLevelRCx = (emptyLevelCapacity * capacitance - calibrationData.LowCalibrationCapacity) / (calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity) * (calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx) + calibrationData.LowCalibrationCapacityRCx;


                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                level = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(level.SerialNumber, 12);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, (ushort)fullLevelRCx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Stores the live RCx as the high user reference at factory offset 12.
        /// </summary>
        public void SetHighUserReference()
        {
            try
            {
                // Read before this method raises RTS, because GetCurrentRCx completes its own RTS
                // cycle; the cast drops the fraction.
                ushort currentRcx = (ushort)GetCurrentRCx();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(level.SerialNumber, 12);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, currentRcx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Overload that writes a value supplied by the caller to the same offset 12.
        /// </summary>
        public void SetHighUserReference(ushort highRCx)
        {
            try
            {
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                SetWriteAddressInternal(level.SerialNumber, 12);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, highRCx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Rescales the high user reference from the current level reading and a target percentage,
        /// then writes it to offset 0x0C.
        /// </summary>
        public void SetAdjustedLevelUserReference(int level)
        {
            try
            {
                // The accepted range is 1 to 100; 0 is rejected, and it would otherwise be the
                // divisor below.
                if (level <= 0 || level > 100)
                {
                    throw new ArgumentException("Argument must be between 0 and 100");
                }

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                DeviceLevelStatus deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(100);
                // Read in the same RTS cycle as the level frame, so the level used below and the
                // in-use references come from one session.
                CalibrationMemorySection calibrationMemorySection = ReadCalibrationMemorySectionInternal(deviceLevelStatus.SerialNumber);
                // New high reference = (current level / target) * (in-use high - in-use low) +
                // in-use low. A level of 80 with target 40, low 1000 and high 3000 gives
                // 2*2000+1000 = 5000. The ushort cast truncates and throws OverflowException
                // outside 0..65535.
                decimal adjustedUserReferenceValue = ((deviceLevelStatus.Level / level) * (calibrationMemorySection.CurrentlyInUseHighLevelUserRCx - calibrationMemorySection.CurrentlyInUseLowLevelUserRCx)) + calibrationMemorySection.CurrentlyInUseLowLevelUserRCx;


                // A new RTS cycle with a fresh level frame comes before the address and write
                // pair.
                _serialPort.RtsEnable = false;
                Thread.Sleep(100);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                deviceLevelStatus = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(deviceLevelStatus.SerialNumber, 0x0C);
                Thread.Sleep(50);
                WriteWordInternal(deviceLevelStatus.SerialNumber, (ushort)adjustedUserReferenceValue);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }


        /// <summary>
        /// Writes the OEM empty and full RCx values from CalibrationData back to offsets 9 and 10,
        /// each write in its own RTS cycle.
        /// </summary>
        public void SetFactoryDefaults()
        {
            try
            {
                CalibrationData calibrationData = GetCalibrationData();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                CalibrationMemorySection calibrationMemorySection = ReadCalibrationMemorySectionInternal(level.SerialNumber);
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                level = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(level.SerialNumber, 9);
                Thread.Sleep(50);
                // OEM empty-level RCx goes to offset 9; the cast drops any fraction.
                WriteWordInternal(level.SerialNumber, (ushort)calibrationData.EmptyLevelOEMRCx);
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                level = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(level.SerialNumber, 10);
                Thread.Sleep(50);
                // OEM full-level RCx goes to offset 10.
                WriteWordInternal(level.SerialNumber, (ushort)calibrationData.FullLevelOEMRCx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Same sequence as SetFactoryDefaults, but copies the user empty and full RCx values into
        /// offsets 9 and 10.
        /// </summary>
        public void SetUserAdjustments()
        {
            try
            {
                CalibrationData calibrationData = GetCalibrationData();
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                Thread.Sleep(50);
                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(20);
                CalibrationMemorySection calibrationMemorySection = ReadCalibrationMemorySectionInternal(level.SerialNumber);
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                level = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(level.SerialNumber, 9);
                Thread.Sleep(50);
                // User empty-level RCx goes to offset 9, the same place SetFactoryDefaults puts
                // the OEM value.
                WriteWordInternal(level.SerialNumber, (ushort)calibrationData.EmptyLevelUserRCx);
                _serialPort.RtsEnable = false;
                Thread.Sleep(50);
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;
                level = ReadLevelInternal();
                Thread.Sleep(50);
                SetWriteAddressInternal(level.SerialNumber, 10);
                Thread.Sleep(50);
                WriteWordInternal(level.SerialNumber, (ushort)calibrationData.FullLevelUserRCx);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }
        /// <summary>
        /// Reads the sensor record: a level frame for the serial number, the read command, then a
        /// 54-byte reply parsed into capacitance, lengths, permittivity and delta.
        /// </summary>
        public SensorData GetSensorData()
        {

            try
            {
                var response = new ReadSensorDataResponse();
                var parser = new ReadSensorDataParser();

                // Flushed before RTS is raised, so the level-frame scan sees only new input.
                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                SendCommand(new ReadSensorDataCommand
                {
                    SerialNumber = level.SerialNumber
                });

                // Short pause after sending; the scan below would wait in ReadByte anyway, for up
                // to the 3 s timeout per byte.
                Thread.Sleep(10);

                List<byte> bytesAnswer = new List<byte>();
                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);

                // The reply is the two code bytes plus 52 more.
                for (int i = 0; i < 52; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                // The response contains the response code and data bytes
                response = parser.Parse(bytesAnswer);  // Validate response code and receive information from the bytes

                // A new SensorData built from the reply; the WriteXxx helpers change one field of
                // it and write the whole record back.
                return new SensorData
                {
                    Capacitance = response.Capacitance,
                    Length = response.Length,
                    EffectiveLength = response.EffectiveLength,
                    RelativePermitivity = response.RelativePermitivity,
                    Delta = response.Delta,
                };
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Same exchange pattern as GetSensorData, for the firmware record; returns the parsed
        /// string.
        /// </summary>
        public string GetFirmwareData()
        {
            try
            {
                var response = new ReadFirmwareDataResponse();
                var parser = new ReadFirmwareDataParser();

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                SendCommand(new ReadFirmwareDataCommand
                {
                    SerialNumber = level.SerialNumber
                });

                Thread.Sleep(10);

                List<byte> bytesAnswer = new List<byte>();
                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);

                for (int i = 0; i < 52; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                // The response contains the response code and data bytes
                response = parser.Parse(bytesAnswer);  // Validate response code and receive information from the bytes
                return response.FirmwareData;
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Same exchange pattern, returning the parsed user-data string from a 54-byte reply.
        /// </summary>
        public string GetString()
        {
            try
            {
                var response = new ReadUserDataResponse();
                var parser = new ReadUserDataParser();

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                SendCommand(new ReadUserDataCommand
                {
                    SerialNumber = level.SerialNumber
                });

                Thread.Sleep(10);

                List<byte> bytesAnswer = new List<byte>();
                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);

                for (int i = 0; i < 52; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                // The response contains the response code and data bytes
                response = parser.Parse(bytesAnswer);  // Validate response code and receive information from the bytes
                return response.UserData;
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Reads the live RCx from a 16-byte reply, the code plus 14 bytes. It lowers RTS in its
        /// finally block, so callers that need RTS afterwards call it first and raise RTS
        /// themselves.
        /// </summary>
        public decimal GetCurrentRCx()
        {
            try
            {
                var response = new ReadActualCRatioResponse();
                var parser = new ReadActualCRatioParser();

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                SendCommand(new ReadActualCRatioCommand
                {
                    SerialNumber = level.SerialNumber
                });

                Thread.Sleep(10);

                List<byte> bytesAnswer = new List<byte>();
                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);

                for (int i = 0; i < 14; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                // The response contains the response code and data bytes
                response = parser.Parse(bytesAnswer);  // Validate response code and receive information from the bytes
                return response.ActRCX;
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Reads the calibration record that every interpolation here relies on: two calibration
        /// points, each an RCx with its capacity, plus the OEM, current and user empty and full RCx
        /// values.
        /// </summary>
        public CalibrationData GetCalibrationData()
        {
            try
            {
                var response = new ReadCalibrationDataResponse();
                var parser = new ReadCalibrationDataParser();

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                SendCommand(new ReadCalibrationDataCommand
                {
                    SerialNumber = level.SerialNumber
                });

                Thread.Sleep(10);

                List<byte> bytesAnswer = new List<byte>();
                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);

                for (int i = 0; i < 52; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                // The response contains the response code and data bytes
                response = parser.Parse(bytesAnswer);  // Validate response code and receive information from the bytes

                return new CalibrationData
                {
                    EmptyLevelOEMRCx = response.EmptyLevelOEMRCx,
                    FullLevelOEMRCx = response.FullLevelOEMRCx,
                    LowCalibrationCapacity = response.LowCalibrationCapacity,
                    LowCalibrationCapacityRCx = response.LowCalibrationCapacityRCx,
                    HighCalibrationCapacity = response.HighCalibrationCapacity,
                    HighCalibrationCapacityRCx = response.HighCalibrationCapacityRCx,
                    EmptyLevelRCx = response.EmptyLevelRCx,
                    FullLevelRCx = response.FullLevelRCx,
                    EmptyLevelUserRCx = response.EmptyLevelUserRCx,
                    FullLevelUserRCx = response.FullLevelUserRCx
                };
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }

        }

        /// <summary>
        /// Returns NumberOfAdjustments and NumberOfAdvancedSettings parsed from a 54-byte reply.
        /// </summary>
        public SettingsAdjustData GetSettingsData()
        {
            try
            {
                var response = new ReadSettingsDataResponse();
                var parser = new ReadSettingsAdjustDataParser();

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                SendCommand(new ReadSettingsDataCommand
                {
                    SerialNumber = level.SerialNumber
                });

                Thread.Sleep(10);

                List<byte> bytesAnswer = new List<byte>();
                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);

                for (int i = 0; i < 52; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                // The response contains the response code and data bytes
                response = parser.Parse(bytesAnswer);  // Validate response code and receive information from the bytes
                return new SettingsAdjustData
                {
                    NumberOfAdjustments = response.NumberOfAdjustments,
                    NumberOfAdvancedSettings = response.NumberOfAdvancedSettings,
                };
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Converts the live RCx to a capacity on the calibration line and divides it by 10. With
        /// points (1000,100) and (3000,500), RCx 2000 gives 300 and the method returns 30.
        /// </summary>
        public decimal GetCurrentCapacity()
        {
            // Two separate RTS cycles, the calibration record first, then the RCx.
            CalibrationData calibrationData = GetCalibrationData();

            decimal actualRCx = GetCurrentRCx();

            decimal rcxRange = calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx;
            // Only the RCx span is a divisor here; equal calibration capacities just make every
            // result the low capacity.
            if (rcxRange == 0)
                throw new InvalidOperationException("Invalid calibration data: high and low calibration RCx values are equal.");

            decimal capacity =
                (actualRCx - calibrationData.LowCalibrationCapacityRCx) / rcxRange
                * (calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity)
                + calibrationData.LowCalibrationCapacity;

            return capacity / 10m;
        }

        /// <summary>
        /// Writes at most 40 characters at factory offset 80 (0x5050) and consumes a 46-byte reply.
        /// </summary>
        public void WriteString(string userData)
        {
            try
            {
                // A null string throws NullReferenceException here, before RTS is raised.
                if (userData.Length > 40)
                {
                    throw new ArgumentException("String length cannot exceed 40 characters");
                }
                var response = new WriteStringResponse();
                var parser = new WriteStringParser();

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                // The address is set first; the string command then writes starting at that
                // address.
                SetWriteAddressInternal(level.SerialNumber, 80);
                Thread.Sleep(50);
                SendCommand(new WriteStringCommand
                {
                    String = userData,
                    SerialNumber = level.SerialNumber
                });

                List<byte> bytesAnswer = new List<byte>();

                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);
                // Forty-four bytes follow the two code bytes.
                for (int i = 0; i < 44; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                parser.Parse(bytesAnswer);

                // A 250 ms pause after the reply, before the finally block drops RTS.
                Thread.Sleep(250);
            }
            finally
            {
                _serialPort.RtsEnable = false;
            }
        }

        /// <summary>
        /// Writes a whole sensor record at factory offset 80 while the thread culture is en-US, and
        /// restores the caller's cultures in finally.
        /// </summary>
        public void WriteSensorData(SensorData sensorData)
        {
            // Both cultures are captured before anything changes, so the finally block restores
            // exactly what the caller had.
            CultureInfo callerCulture = Thread.CurrentThread.CurrentCulture, callerUICulture = Thread.CurrentThread.CurrentUICulture;
            try
            {

                // Any culture-sensitive number formatting done on this thread during the write
                // follows en-US rules, for example a period as the decimal separator.
                CultureInfo culture = new CultureInfo("en-US");
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                var response = new WriteSensorDataResponse();
                var parser = new WriteSensorDataParser();

                _serialPort.ReadExisting();
                _serialPort.RtsEnable = true;

                DeviceLevelStatus level = ReadLevelInternal();
                Thread.Sleep(50);
                // Same offset 80 that WriteString uses.
                SetWriteAddressInternal(level.SerialNumber, 80);
                Thread.Sleep(50);
                SendCommand(new WriteSensorDataCommand
                {
                    SensorData = sensorData,
                    SerialNumber = level.SerialNumber
                });

                List<byte> bytesAnswer = new List<byte>();

                byte b1 = 0;
                byte b2 = 0;
                string commandCode = String.Empty;

                b2 = (byte)_serialPort.ReadByte();
                while (commandCode != response.Code)
                {
                    b1 = b2;
                    b2 = (byte)_serialPort.ReadByte();
                    commandCode = Encoding.ASCII.GetString(new byte[] { b1, b2 });
                }

                bytesAnswer.Add(b1);
                bytesAnswer.Add(b2);
                for (int i = 0; i < 44; i++)
                {
                    bytesAnswer.Add((byte)_serialPort.ReadByte());
                }

                parser.Parse(bytesAnswer);

                Thread.Sleep(250);
            }
            finally
            {
                _serialPort.RtsEnable = false;
                Thread.CurrentThread.CurrentCulture = callerCulture;
                Thread.CurrentThread.CurrentUICulture = callerUICulture;
            }
        }

        /// <summary>
        /// Derives the relative permittivity from the stored empty and full RCx values and the
        /// sensor lengths, writes it rounded to two decimals and returns the unrounded value.
        /// </summary>
        public decimal SetCalculatedRelativePermitivity()
        {
            SensorData sensorData = GetSensorData();
            Thread.Sleep(50);
            CalibrationData calibrationData = GetCalibrationData();
            Thread.Sleep(50);
            // Empty and full capacities come from the calibration line; a zero RCx span throws
            // DivideByZeroException.
            decimal emptyLevelCapacity = (decimal)(calibrationData.EmptyLevelRCx - calibrationData.LowCalibrationCapacityRCx) / (calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx) * (calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity) + calibrationData.LowCalibrationCapacity;
            decimal fullLevelCapacity = (decimal)(calibrationData.FullLevelRCx - calibrationData.LowCalibrationCapacityRCx) / (calibrationData.HighCalibrationCapacityRCx - calibrationData.LowCalibrationCapacityRCx) * (calibrationData.HighCalibrationCapacity - calibrationData.LowCalibrationCapacity) + calibrationData.LowCalibrationCapacity;
            // Inverse of the geometry formula used by the calculated high references:
            // (length/effective)*(full/empty-1)+1. Full 780, empty 300, length 1000 and effective
            // 800 give 1.25*1.6+1 = 3. An EffectiveLength or empty capacity of zero throws
            // DivideByZeroException.
            decimal relativePermitivity = ((decimal)sensorData.Length / sensorData.EffectiveLength) * (fullLevelCapacity / emptyLevelCapacity - 1M) + 1M;
            // Decimal.Round to two places rounds halves to even, so 2.345 becomes 2.34;
            // WriteRelativePermitivity does its own read-modify-write of the sensor record.
            WriteRelativePermitivity(Decimal.Round(relativePermitivity, 2));
            Thread.Sleep(50);
            return relativePermitivity;
        }

        /// <summary>
        /// Writes one sensor field chosen by index: 1 permittivity, 2 capacitance, 3 length, 4
        /// effective length; any other index writes nothing. The culture is en-US for the call and
        /// is restored afterwards.
        /// </summary>
        public void WriteSpecificData(decimal dataToWrite, int index)
        {
            CultureInfo callerCulture = Thread.CurrentThread.CurrentCulture, callerUICulture = Thread.CurrentThread.CurrentUICulture;
            CultureInfo culture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            try
            {
                switch (index)
                {
                    case 1:

                        WriteRelativePermitivity(dataToWrite);
                        break;

                    case 2:

                        WriteCapacitance(dataToWrite);
                        break;

                    case 3:

                        // The int cast truncates toward zero, so 12.9 becomes 12, and values
                        // beyond the int range throw OverflowException.
                        WriteLength((int)(dataToWrite));
                        break;

                    case 4:

                        WriteEffectiveLength((int)(dataToWrite));
                        break;
                }

            }
            catch (Exception)
            {
                // Rethrown unchanged; the finally block still restores the caller's cultures.
                throw;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = callerCulture;
                Thread.CurrentThread.CurrentUICulture = callerUICulture;
            }
        }

        /// <summary>
        /// Read-modify-write: reads the current record, replaces only the permittivity and writes
        /// the whole record back, with 100 ms pauses around the write. Any field changed on the
        /// device between the read and the write is replaced by the value just read.
        /// </summary>
        private void WriteRelativePermitivity(decimal relativePermitivity)
        {
            var sensorData = GetSensorData();

            Thread.Sleep(100);
            sensorData.RelativePermitivity = relativePermitivity;
            WriteSensorData(sensorData);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Same read-modify-write, replacing only the capacitance.
        /// </summary>
        private void WriteCapacitance(decimal capacitance)
        {
            var sensorData = GetSensorData();

            Thread.Sleep(100);
            sensorData.Capacitance = capacitance;
            WriteSensorData(sensorData);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Same read-modify-write, replacing only the length.
        /// </summary>
        private void WriteLength(int length)
        {
            var sensorData = GetSensorData();
            Thread.Sleep(100);
            sensorData.Length = length;
            WriteSensorData(sensorData);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Same read-modify-write, replacing only the effective length.
        /// </summary>
        private void WriteEffectiveLength(int effectiveLength)
        {
            var sensorData = GetSensorData();
            Thread.Sleep(100);
            sensorData.EffectiveLength = effectiveLength;
            WriteSensorData(sensorData);
            Thread.Sleep(100);
        }

        #endregion Public methods
    }
}
