using System.Runtime.InteropServices;

namespace Renritix.PcCare.Core.Windows;

/// <summary>The Recycle Bin of all drives, through the shell.</summary>
public static class RecycleBinApi
{
    private const uint SHERB_NOCONFIRMATION = 0x1;
    private const uint SHERB_NOPROGRESSUI = 0x2;
    private const uint SHERB_NOSOUND = 0x4;

    [StructLayout(LayoutKind.Sequential)]
    private struct SHQUERYRBINFO
    {
        public int cbSize;
        public long i64Size;
        public long i64NumItems;
    }

    [DllImport("shell32.dll", EntryPoint = "SHQueryRecycleBinW", CharSet = CharSet.Unicode)]
    private static extern int SHQueryRecycleBin(string? rootPath, ref SHQUERYRBINFO info);

    [DllImport("shell32.dll", EntryPoint = "SHEmptyRecycleBinW", CharSet = CharSet.Unicode)]
    private static extern int SHEmptyRecycleBin(IntPtr hwnd, string? rootPath, uint flags);

    /// <summary>Bytes and item count in the Recycle Bin; (0, 0) when the shell reports a failure.</summary>
    public static (long SizeBytes, long ItemCount) Query()
    {
        // The shell reads cbSize to tell which layout of the struct it was given, so it is set
        // before the call.
        var info = new SHQUERYRBINFO { cbSize = Marshal.SizeOf<SHQUERYRBINFO>() };
        // A null root path queries the bins of all drives. HRESULTs below zero are failures, so
        // any non-negative code counts as success.
        return SHQueryRecycleBin(null, ref info) >= 0 ? (info.i64Size, info.i64NumItems) : (0, 0);
    }

    /// <summary>Empties the Recycle Bin with no confirmation, progress window or sound.</summary>
    public static bool Empty() =>
        SHEmptyRecycleBin(IntPtr.Zero, null, SHERB_NOCONFIRMATION | SHERB_NOPROGRESSUI | SHERB_NOSOUND) >= 0;
}
