using System.Runtime.InteropServices;
using Renritix.PcCare.Core.Classification;
using Renritix.PcCare.Core.Support;

namespace Renritix.PcCare.Core.Windows;

/// <summary>Hands files that are still locked after cleanup to Windows, to delete at the next restart.</summary>
public static class PendingFileDelete
{
    private const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;

    [DllImport("kernel32.dll", EntryPoint = "MoveFileExW", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool MoveFileEx(string existingFileName, string? newFileName, int flags);

    /// <summary>Schedules each file left below the folder; returns how many Windows accepted (it refuses without admin rights).</summary>
    public static int ScheduleLeftovers(string folder)
    {
        if (!Directory.Exists(folder))
        {
            return 0;
        }

        var options = new EnumerationOptions
        {
            RecurseSubdirectories = true,
            IgnoreInaccessible = true,
            AttributesToSkip = FileAttributes.ReparsePoint,
        };
        return Directory.EnumerateFiles(folder, "*", options)
            .Where(file => !ClassificationEngine.IsBlocked(file) && !file.StartsWith(AppPaths.Root, StringComparison.OrdinalIgnoreCase))
            .Count(file => MoveFileEx(file, null, MOVEFILE_DELAY_UNTIL_REBOOT));
    }
}
