namespace Renritix.PcCare.Core.Support;

/// <summary>Bytes and file count of a file or folder tree.</summary>
public readonly record struct FolderFootprint(long Bytes, int Files);

public static class FileTreeWalker
{
    /// <summary>
    /// Sums the files below <paramref name="path"/>, skipping reparse points and what cannot be read,
    /// and stops after <paramref name="maxFiles"/> files. A missing path measures 0, 0.
    /// </summary>
    public static FolderFootprint Measure(string path, CancellationToken cancellationToken, int maxFiles)
    {
        if (File.Exists(path))
        {
            return new FolderFootprint(new FileInfo(path).Length, 1);
        }
        if (!Directory.Exists(path))
        {
            return default;
        }

        var options = new EnumerationOptions
        {
            RecurseSubdirectories = true,
            IgnoreInaccessible = true,
            AttributesToSkip = FileAttributes.ReparsePoint,
        };
        long bytes = 0;
        int files = 0;
        foreach (var file in new DirectoryInfo(path).EnumerateFiles("*", options))
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (files >= maxFiles)
            {
                break;
            }
            bytes += file.Length;
            files++;
        }
        return new FolderFootprint(bytes, files);
    }
}
