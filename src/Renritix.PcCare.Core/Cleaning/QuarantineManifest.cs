namespace Renritix.PcCare.Core.Cleaning;

/// <summary>Record of one cleanup run: what was moved where, enabling restore.</summary>
public sealed class QuarantineManifest
{
    public required string RunId { get; init; }
    public DateTimeOffset CreatedAt { get; init; }
    /// <summary>
    /// Filled only with successful quarantine moves, in the order the items were processed.
    /// </summary>
    public List<QuarantineEntry> Entries { get; init; } = new();
}

/// <summary>One quarantined item.</summary>
public sealed class QuarantineEntry
{
    public required string OriginalPath { get; init; }
    public required string StoredPath { get; init; }
    public required bool WasDirectory { get; init; }
}
