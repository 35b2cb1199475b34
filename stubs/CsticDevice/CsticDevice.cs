// Stand-in for the CSTIC capacitive level sensor (a device, not rebuilt here): it serves the
// CSTIC serial protocol over a pseudo-terminal, so that Zenvabex.Drivers.CSTIC's CStic runs
// unchanged over a real SerialPort. Its state is a plausible factory-calibrated sensor; the
// measured RCx, which stands for the tank's fill, is set by its user.
using System.Runtime.InteropServices;
using System.Text;

namespace Zenvabex.Stubs;

public sealed class CsticDevice : IDisposable
{
    public const ushort SerialNumber = 0x1234;
    private const int LevelInterval = 20;
    private const int CalibrationSectionAddress = 0x5000;
    private const int CalibrationSectionReadAddress = 0x5500;
    private const int SectionWordsInBlock = 21;
    private const int StringLength = 42;
    private static readonly string[] Codes = { "RA", "RM", "RT", "RS", "RF", "WS", "WT", "WM", "WW" };

    private readonly int _master;
    private readonly int _slave;
    private readonly Thread _thread;
    private readonly List<byte> _pending = new();
    private volatile bool _running = true;
    private int _writeAddress;

    /// <summary>Word offsets of the calibration section: 1/2 OEM empty/full RCx, 3-6 factory calibration
    /// capacities (0.1 pF) and their RCx, 9/10 in-use empty/full RCx, 11/12 user empty/full RCx.</summary>
    public ushort[] CalibrationSection { get; } = new ushort[128];

    /// <summary>Word offsets of the user section: 1 number of adjustments, 2 number of advanced settings.</summary>
    public ushort[] UserSection { get; } = new ushort[128];

    public string SensorData { get; set; } = "Lt=500 Leff=450 Cs=120pF Er=1.6 D=0.5";

    public string UserString { get; set; } = "PN-2041 Tank A";

    public string FirmwareData { get; set; } = "CSTIC FW 2.14";

    public ushort MeasuredRCx { get; set; }

    /// <summary>The slave's path, to be opened as the COM port.</summary>
    public string PortName { get; }

    public CsticDevice(ushort measuredRCx = 15000)
    {
        MeasuredRCx = measuredRCx;
        ushort[] factory = { 0, 12000, 18480, 1000, 10000, 3000, 30000, 0, 0, 12000, 18480, 12000, 18480 };
        factory.CopyTo(CalibrationSection, 0);

        _master = posix_openpt(O_RDWR | O_NOCTTY);
        if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0)
            throw new IOException("No pseudo-terminal could be opened");
        PortName = Marshal.PtrToStringAnsi(ptsname(_master))!;
        _slave = open(PortName, O_RDWR | O_NOCTTY);
        var termios = new byte[256];
        tcgetattr(_slave, termios);
        cfmakeraw(termios);
        tcsetattr(_slave, 0, termios);

        _thread = new Thread(Run) { IsBackground = true };
        _thread.Start();
    }

    /// <summary>The level in 0.1 %, from the measured RCx and the in-use references; 999.9 where they give none.</summary>
    public ushort Level
    {
        get
        {
            int empty = CalibrationSection[9], full = CalibrationSection[10];
            if (full == empty) return 9999;
            return (ushort)Math.Clamp(Math.Round((MeasuredRCx - empty) * 1000.0 / (full - empty)), 0, 1000);
        }
    }

    private void Run()
    {
        var buffer = new byte[256];
        var poll = new PollFd { Fd = _master, Events = POLLIN };
        while (_running)
        {
            var ready = Poll(ref poll, 1, LevelInterval);
            if (ready > 0)
            {
                var count = (int)read(_master, buffer, buffer.Length);
                if (count <= 0) continue;
                _pending.AddRange(buffer.AsSpan(0, count).ToArray());
                HandlePendingCommands();
            }
            else if (ready == 0 && _pending.Count == 0 && UnreadBytes() < 64)
            {
                Write(Frame("RL", Level));
            }
        }
    }

    private void HandlePendingCommands()
    {
        while (_pending.Count >= 2)
        {
            var code = Encoding.ASCII.GetString(_pending.GetRange(0, 2).ToArray());
            var length = code is "WS" or "WT" ? 46 : 8;
            if (!Codes.Contains(code))
            {
                _pending.RemoveAt(0);
                continue;
            }
            if (_pending.Count < length) return;

            var command = _pending.GetRange(0, length).ToArray();
            _pending.RemoveRange(0, length);
            if (Checksum(command.AsSpan(0, length - 2)) != Word(command, length - 2)) continue;

            Write(Answer(code, command));
        }
    }

    private byte[] Answer(string code, byte[] command)
    {
        var value = Word(command, 2);
        switch (code)
        {
            case "RA":
                return [.. command, .. Frame("RA", MeasuredRCx)];
            case "RM":
                var section = value == CalibrationSectionReadAddress ? CalibrationSection : UserSection;
                var block = new byte[StringLength];
                for (var k = 0; k < SectionWordsInBlock; k++)
                {
                    block[2 * k] = (byte)(section[k] >> 8);
                    block[2 * k + 1] = (byte)section[k];
                }
                return [.. command, .. WithChecksum("RM", block)];
            case "RT":
                return [.. command, .. StringFrame("RT", SensorData)];
            case "RS":
                return [.. command, .. StringFrame("RS", UserString)];
            case "RF":
                return [.. command, .. StringFrame("RF", FirmwareData)];
            case "WT":
                SensorData = PayloadString(command);
                return command;
            case "WS":
                UserString = PayloadString(command);
                return command;
            case "WM":
                _writeAddress = value;
                return command;
            default: // WW
                var target = _writeAddress >= CalibrationSectionAddress ? CalibrationSection : UserSection;
                var offset = _writeAddress >= CalibrationSectionAddress ? _writeAddress - CalibrationSectionAddress : _writeAddress;
                if (offset < target.Length) target[offset] = value;
                return [.. command, .. Frame("WW", value)];
        }
    }

    private static string PayloadString(byte[] command)
    {
        var payload = command.AsSpan(2, 40).ToArray();
        var end = Array.IndexOf(payload, (byte)0);
        return Encoding.ASCII.GetString(payload, 0, end < 0 ? payload.Length : end);
    }

    private static byte[] Frame(string code, ushort value) =>
        WithChecksum(code, [(byte)(value >> 8), (byte)value, SerialNumber >> 8, SerialNumber & 0xFF]);

    private static byte[] StringFrame(string code, string text)
    {
        var data = new byte[StringLength];
        Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, 40), data, 0);
        return WithChecksum(code, data);
    }

    private static byte[] WithChecksum(string code, byte[] data)
    {
        byte[] frame = [.. Encoding.ASCII.GetBytes(code), .. data, 0, 0];
        var checksum = Checksum(frame.AsSpan(0, frame.Length - 2));
        frame[^2] = (byte)(checksum >> 8);
        frame[^1] = (byte)checksum;
        return frame;
    }

    // Sum of the bytes, negated in 16 bits.
    private static ushort Checksum(ReadOnlySpan<byte> bytes)
    {
        ushort sum = 0;
        foreach (var b in bytes) sum += b;
        return (ushort)-sum;
    }

    private static ushort Word(byte[] bytes, int index) => (ushort)(bytes[index] << 8 | bytes[index + 1]);

    private void Write(byte[] bytes) => write(_master, bytes, bytes.Length);

    private int UnreadBytes()
    {
        ioctl(_slave, FIONREAD, out var count);
        return count;
    }

    public void Dispose()
    {
        _running = false;
        _thread.Join();
        close(_slave);
        close(_master);
    }

    private const int O_RDWR = 2;
    private const int O_NOCTTY = 0x100;
    private const short POLLIN = 1;
    private const ulong FIONREAD = 0x541B;

    [StructLayout(LayoutKind.Sequential)]
    private struct PollFd
    {
        public int Fd;
        public short Events;
        public short Revents;
    }

    [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
    [DllImport("libc")] private static extern int grantpt(int fd);
    [DllImport("libc")] private static extern int unlockpt(int fd);
    [DllImport("libc")] private static extern IntPtr ptsname(int fd);
    [DllImport("libc")] private static extern int open(string path, int flags);
    [DllImport("libc")] private static extern int close(int fd);
    [DllImport("libc")] private static extern nint read(int fd, byte[] buffer, nint count);
    [DllImport("libc")] private static extern nint write(int fd, byte[] buffer, nint count);
    [DllImport("libc", EntryPoint = "poll")] private static extern int Poll(ref PollFd fds, ulong count, int timeout);
    [DllImport("libc")] private static extern int ioctl(int fd, ulong request, out int value);
    [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
    [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
    [DllImport("libc")] private static extern int tcsetattr(int fd, int when, byte[] termios);
}
