using Renritix.PcCare.Core.Localization;

namespace Renritix.PcCare.Core.Models;

/// <summary>
/// A program registered to run at startup. Impact values are estimates,
/// not boot telemetry.
/// </summary>
public sealed class StartupEntry
{
    public required string Id { get; init; }
    public required string Name { get; init; }
    public required string Command { get; init; }
    public required string Location { get; init; }
    public bool IsEnabled { get; init; }
    public StartupImpact Impact { get; init; }
    public string Publisher { get; init; } = CoreLoc.T("gen.unknown");
    public double EstimatedSeconds { get; init; }
    public string ImpactLabel => Impact switch
    {
        StartupImpact.High => CoreLoc.T("start.high"),
        StartupImpact.Medium => CoreLoc.T("start.medium"),
        StartupImpact.Low => CoreLoc.T("start.low"),
        _ => CoreLoc.T("start.notMeasured")
    };
    /// <summary>True while this row is selected for un-register.</summary>
    public bool Selected { get; set; }
    /// <summary>Human estimate, e.g. "3.5 s", or "—" when not measurable.</summary>
    public string TimeLabel => EstimatedSeconds <= 0 ? "—" : CoreLoc.F("gen.sec", EstimatedSeconds);

    /// <summary>
    /// Friendlier name: Edge and Chrome auto-launch keys read as the
    /// browser name, and regenerated per-app startup keys (Name_hexguid)
    /// are cleaned back to the app name.
    /// </summary>
    public string DisplayName
    {
        get
        {
            if (Name.StartsWith("MicrosoftEdgeAutoLaunch", StringComparison.OrdinalIgnoreCase)) return "Microsoft Edge";
            if (Name.StartsWith("GoogleChromeAutoLaunch", StringComparison.OrdinalIgnoreCase)) return "Google Chrome";
            int underscore = Name.LastIndexOf('_');
            if (underscore >= 6 && Name.Length - underscore >= 16)
            {
                string suffix = Name[(underscore + 1)..];
                if (suffix.All(c => Uri.IsHexDigit(c) || c == '-')) return Name[..underscore];
            }
            return Name;
        }
    }
}

public sealed class StorageFolderStat
{
    public required string Name { get; init; }
    public required string Path { get; init; }
    public long SizeBytes { get; init; }
}

public sealed class DriveOverview
{
    public required string Root { get; init; }
    public long TotalBytes { get; init; }
    public long UsedBytes { get; init; }
    public long FreeBytes { get; init; }
    public IReadOnlyList<StorageFolderStat> TopFolders { get; init; } = Array.Empty<StorageFolderStat>();
}

public sealed class LargeFileEntry
{
    public required string Path { get; init; }
    public required string Name { get; init; }
    public long SizeBytes { get; init; }
    public SafetyClass Safety { get; init; }
    public DateTime LastWrite { get; init; }
}
