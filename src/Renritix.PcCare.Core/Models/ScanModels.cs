namespace Renritix.PcCare.Core.Models;

/// <summary>
/// One cleanable unit found by a scanner: either a whole category root
/// (Windows-owned, e.g. SoftwareDistribution\Download) or a top-level
/// subfolder/file inside a *user-owned* root (e.g. a folder under %TEMP%).
/// Cleanup deletes each item independently so one locked file never aborts
/// the others (SPEC §7.6).
/// </summary>
public sealed class CleanableItem
{
    public required string Id { get; init; }
    public required ScanCategory Category { get; init; }
    public required SafetyClass Safety { get; init; }
    public required string DisplayName { get; init; }
    public required string Path { get; init; }
    public required string Reason { get; init; }
    public long SizeBytes { get; init; }
    public int FileCount { get; init; }
    /// <summary>
    /// Defaults to a folder. Items that are single files must set this to false.
    /// </summary>
    public bool IsDirectory { get; init; } = true;

    /// <summary>True when Windows itself rejected access and admin rights
    /// are required to clean it (spec §4.3).</summary>
    public bool RequiresAdmin { get; init; }
}

/// <summary>The result of scanning one category.</summary>
public sealed class CategoryScanResult
{
    public required ScanCategory Category { get; init; }
    public required string DisplayName { get; init; }
    public required SafetyClass DefaultSafety { get; init; }
    public IReadOnlyList<CleanableItem> Items { get; init; } = Array.Empty<CleanableItem>();

    /// <summary>
    /// Recomputed on every read. An empty category totals 0 bytes and 0 files.
    /// </summary>
    public long TotalBytes => Items.Sum(i => i.SizeBytes);
    public int TotalFiles => Items.Sum(i => i.FileCount);
}

/// <summary>
/// The full result of one scan pass — deliberately transient, never
/// persisted (SPEC §4.2, §7.4).
/// </summary>
public sealed class JunkScanResult
{
    public IReadOnlyList<CategoryScanResult> Categories { get; init; } = Array.Empty<CategoryScanResult>();
    /// <summary>
    /// Set when the object is built, in local time with its offset. It is not when scanning
    /// actually ended, unless assigned.
    /// </summary>
    public DateTimeOffset CompletedAt { get; init; } = DateTimeOffset.Now;

    /// <summary>
    /// Each read re-sums every category and every item in it.
    /// </summary>
    public long TotalBytes => Categories.Sum(c => c.TotalBytes);
    public int TotalFiles => Categories.Sum(c => c.TotalFiles);
}
