namespace Renritix.PcCare.Core.Models;

/// <summary>The items the user confirmed for cleanup, and the safety options.</summary>
public sealed class CleanupRequest
{
    public required IReadOnlyList<CleanableItem> Items { get; init; }
    /// <summary>Create a System Restore point first. Default true (SPEC §7.7).</summary>
    public bool CreateRestorePoint { get; init; } = true;
    /// <summary>Quarantine instead of permanent delete. Default true (SPEC §7.8).</summary>
    public bool QuarantineInsteadOfDelete { get; init; } = true;
}

/// <summary>
/// The final report of a cleanup run (SPEC §7.13). MUST state clearly when
/// nothing was removed and why — never silently report success.
/// </summary>
public sealed class CleanupReport
{
    public required string RunId { get; init; }
    public DateTimeOffset StartedAt { get; init; }
    public DateTimeOffset FinishedAt { get; init; }

    public long BytesBefore { get; init; }
    public long BytesAfter { get; init; }
    /// <summary>BytesBefore - BytesAfter, floored at 0.</summary>
    public long BytesFreed { get; init; }

    public int ItemsAttempted { get; init; }
    public int ItemsCleaned { get; init; }
    public int ItemsSkipped { get; init; }

    /// <summary>
    /// Both stay null unless the run sets them.
    /// </summary>
    public string? RestorePointName { get; init; }
    public string? QuarantinePath { get; init; }
    /// <summary>
    /// Errors and Notes default to empty lists, so readers can enumerate them without null checks.
    /// </summary>
    public IReadOnlyList<string> Errors { get; init; } = Array.Empty<string>();
    /// <summary>Human-readable reasons items were skipped (SPEC §7.13).</summary>
    public IReadOnlyList<string> Notes { get; init; } = Array.Empty<string>();
}

/// <summary>One entry in cleanup history (headline numbers only, SPEC §13.2).</summary>
public sealed class HistoryEntry
{
    public required string RunId { get; init; }
    public DateTimeOffset StartedAt { get; init; }
    public DateTimeOffset FinishedAt { get; init; }
    /// <summary>
    /// These headline numbers mirror the same fields of CleanupReport, for one run.
    /// </summary>
    public long BytesBefore { get; init; }
    public long BytesAfter { get; init; }
    public long BytesFreed { get; init; }
    public int ItemCount { get; init; }
    public string? RestorePointName { get; init; }
    public string? QuarantinePath { get; init; }
    /// <summary>Path to the saved report, if a report was written (SPEC §7.13).</summary>
    public string? ReportPath { get; init; }
    /// <summary>True when a quarantine folder still exists on disk (SPEC §7.8).</summary>
    public bool CanRestore { get; init; }
}
