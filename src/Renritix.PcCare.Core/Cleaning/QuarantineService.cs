using System.Text.Json;
using Renritix.PcCare.Core.Classification;
using Renritix.PcCare.Core.Support;
using Serilog;

namespace Renritix.PcCare.Core.Cleaning;

/// <summary>
/// Moves cleaned items into a per-run folder under the app's Quarantine folder, so a cleanup
/// can be undone. What cannot be moved (locked, protected) stays where it is.
/// </summary>
public sealed class QuarantineService
{
    private static string QuarantineRoot => Path.Combine(AppPaths.Root, "Quarantine");

    /// <summary>
    /// Returns null instead of throwing. Reusing a runId returns the existing folder, because
    /// CreateDirectory also succeeds when the folder is already there.
    /// </summary>
    public string? CreateRunFolder(string runId)
    {
        try
        {
            return Directory.CreateDirectory(Path.Combine(QuarantineRoot, runId)).FullName;
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Could not create the quarantine folder for run {RunId}", runId);
            return null;
        }
    }

    /// <summary>
    /// Moves a file, or a folder's entries (the folder itself stays), into a new subfolder of the
    /// run folder. Returns where the item now lies, or null when nothing could be moved.
    /// </summary>
    public string? MoveToQuarantine(string path, string runFolder, bool isDirectory)
    {
        // Each item gets its own 8-character subfolder, so two files with the same name in one run
        // do not overwrite each other.
        string target = Path.Combine(runFolder, Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(target);
        // For a folder, the subfolder itself stands for it, because only the folder's entries are
        // moved in.
        string stored = isDirectory ? target : Path.Combine(target, Path.GetFileName(path));
        bool moved = isDirectory ? Directory.Exists(path) && MoveEntries(path, target) : TryMove(new FileInfo(path), stored);
        if (moved)
        {
            return stored;
        }

        // The per-item subfolder is removed when nothing moved. Recursive, because MoveEntries may
        // have created empty subfolders inside it first.
        Directory.Delete(target, recursive: true);
        return null;
    }

    /// <summary>Writes the run's manifest.json; false when it could not be written.</summary>
    public bool WriteManifest(string runFolder, QuarantineManifest manifest)
    {
        try
        {
            File.WriteAllText(Path.Combine(runFolder, "manifest.json"),
                JsonSerializer.Serialize(manifest, new JsonSerializerOptions { WriteIndented = true }));
            return true;
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Could not write the quarantine manifest in {Folder}", runFolder);
            return false;
        }
    }

    /// <summary>Moves each entry of a folder; a subfolder that cannot move whole is moved entry by entry.</summary>
    private static bool MoveEntries(string folder, string target)
    {
        bool moved = false;
        foreach (var entry in new DirectoryInfo(folder).EnumerateFileSystemInfos())
        {
            // IsBlocked is checked at every level, so blocked entries stay in place even deep
            // inside a subfolder.
            if (ClassificationEngine.IsBlocked(entry.FullName))
            {
                continue;
            }

            string destination = Path.Combine(target, entry.Name);
            if (TryMove(entry, destination))
            {
                moved = true;
            }
            else if (entry is DirectoryInfo && !entry.Attributes.HasFlag(FileAttributes.ReparsePoint))
            {
                Directory.CreateDirectory(destination);
                // `|=` keeps the result true once any entry anywhere below has moved.
                moved |= MoveEntries(entry.FullName, destination);
            }
        }
        return moved;
    }

    /// <summary>
    /// Any exception counts as a failed move, is logged at Debug level, and leaves the entry where
    /// it was.
    /// </summary>
    private static bool TryMove(FileSystemInfo entry, string destination)
    {
        try
        {
            if (entry is DirectoryInfo directory)
            {
                directory.MoveTo(destination);
            }
            else
            {
                ((FileInfo)entry).MoveTo(destination);
            }
            return true;
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "Could not quarantine {Path}", entry.FullName);
            return false;
        }
    }
}
