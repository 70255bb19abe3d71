namespace Renritix.PcCare.Core.Support;

public static class LongPath
{
    private const string ExtendedPrefix = @"\\?\";
    private const string ExtendedUncPrefix = @"\\?\UNC\";

    /// <summary>The full path without a trailing separator or a <c>\\?\</c> prefix, for comparing paths.</summary>
    public static string Canonical(string path)
    {
        if (path.StartsWith(ExtendedUncPrefix, StringComparison.OrdinalIgnoreCase))
        {
            path = @"\\" + path[ExtendedUncPrefix.Length..];
        }
        else if (path.StartsWith(ExtendedPrefix, StringComparison.Ordinal))
        {
            path = path[ExtendedPrefix.Length..];
        }
        return Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
    }
}
