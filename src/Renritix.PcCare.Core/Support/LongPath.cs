namespace Renritix.PcCare.Core.Support;

public static class LongPath
{
    private const string ExtendedPrefix = @"\\?\";

    /// <summary>The full path without a trailing separator or a <c>\\?\</c> prefix, for comparing paths.</summary>
    public static string Canonical(string path)
    {
        if (path.StartsWith(ExtendedPrefix, StringComparison.Ordinal))
        {
            path = path[ExtendedPrefix.Length..];
        }
        return Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
    }
}
