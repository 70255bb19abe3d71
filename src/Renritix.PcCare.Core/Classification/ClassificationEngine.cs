using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Support;

namespace Renritix.PcCare.Core.Classification;

/// <summary>
/// Decides which paths the app must never clean: drive roots, the user profile and Windows
/// folders themselves, system and program folders, the user's own libraries, and browser
/// password and key stores. Everything else is Safe as far as the path goes.
/// </summary>
public static class ClassificationEngine
{
    private static readonly string[] ProtectedFileNames = ["Login Data", "Web Data", "logins.json", "key4.db"];

    public static SafetyClass ClassifyPath(string path)
    {
        string full = LongPath.Canonical(path);
        if (ProtectedFileNames.Contains(Path.GetFileName(full), StringComparer.OrdinalIgnoreCase))
        {
            return SafetyClass.DoNotTouch;
        }

        string windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        if (Same(full, Path.GetPathRoot(full)) || Same(full, Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)) || Same(full, windows))
        {
            return SafetyClass.DoNotTouch;
        }

        string InWindows(string name) => windows.Length == 0 ? "" : Path.Combine(windows, name);
        string[] protectedTrees =
        [
            InWindows("System32"),
            InWindows("SysWOW64"),
            InWindows("WinSxS"),
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
            Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
            Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
            Environment.GetFolderPath(Environment.SpecialFolder.MyMusic),
            Environment.GetFolderPath(Environment.SpecialFolder.MyVideos),
        ];
        return protectedTrees.Any(tree => IsInside(full, tree)) ? SafetyClass.DoNotTouch : SafetyClass.Safe;
    }

    public static bool IsBlocked(string path) => ClassifyPath(path) == SafetyClass.DoNotTouch;

    /// <summary>The stricter of the declared class and what the path itself allows.</summary>
    public static SafetyClass Combine(SafetyClass declared, string path)
    {
        SafetyClass byPath = ClassifyPath(path);
        return byPath > declared ? byPath : declared;
    }

    private static bool Same(string full, string? folder) =>
        !string.IsNullOrEmpty(folder) && full.Equals(LongPath.Canonical(folder), StringComparison.OrdinalIgnoreCase);

    /// <summary>The folder itself or anything below it; an empty folder path protects nothing.</summary>
    private static bool IsInside(string full, string folder)
    {
        if (folder.Length == 0)
        {
            return false;
        }
        string root = LongPath.Canonical(folder);
        return full.Equals(root, StringComparison.OrdinalIgnoreCase)
            || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }
}
