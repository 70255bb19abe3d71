using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Support;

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

/// <summary>An app installed on the machine, as registered in the uninstall database.</summary>
public sealed class InstalledApp
{
    public required string Id { get; init; }                       // registry subkey name
    public required string Name { get; init; }                     // DisplayName
    public string Publisher { get; init; } = "";
    public string Version { get; init; } = "";
    public long EstimatedSizeBytes { get; init; }
    public string? UninstallString { get; init; }
    public string? InstallLocation { get; init; }
    public DateTime? InstallDate { get; init; }

    public string SizeLabel => EstimatedSizeBytes <= 0 ? "—" : ByteFormatter.ToSize(EstimatedSizeBytes);
    public string InstallDateLabel => InstallDate?.ToString("yyyy-MM-dd") ?? "—";
}

/// <summary>A folder left behind in a common data location by an app that may be uninstalled.</summary>
public sealed class LeftoverItem
{
    public required string Path { get; init; }
    public required string Root { get; init; }      // which data root it lives under, for display
    public string Name => System.IO.Path.GetFileName(Path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
    public long SizeBytes { get; init; }
    public string SizeLabel => SizeBytes <= 0 ? CoreLoc.T("gen.empty") : ByteFormatter.ToSize(SizeBytes);
    /// <summary>The app whose name this folder matched.</summary>
    public string MatchedApp { get; init; } = "";
    public bool Selected { get; set; }
}

/// <summary>One privacy target: a file or folder inside a browser/app profile.</summary>
public sealed class PrivacyTarget
{
    public required string Id { get; init; }
    public required string Browser { get; init; }        // "Chrome", "Edge", "Firefox"…
    public required string Kind { get; init; }           // "Cookies", "Cache", "Sessions"…
    public required string Path { get; init; }
    public required SafetyClass Safety { get; init; }
    public long SizeBytes { get; init; }
    public bool Selected { get; set; }
    public bool CanSelect => Safety != SafetyClass.DoNotTouch;
    public string Note { get; init; } = "";
}

/// <summary>One Windows-health check and its result.</summary>
public sealed class SystemCheck
{
    public required string Id { get; init; }
    public required string Name { get; init; }
    public required HealthStatus Status { get; init; }
    public required string Detail { get; init; }
    public string? RecommendedAction { get; init; }
    /// <summary>True when an Execute-tier repair is wired up for this check.</summary>
    public bool CanRepair { get; init; }
    public bool Selected { get; set; }
}

/// <summary>The health scorecard shown on the Dashboard.</summary>
public sealed class HealthSnapshot
{
    public int Score { get; init; }
    public string Condition { get; init; } = "Unknown";
    public IReadOnlyList<SystemCheck> Checks { get; init; } = Array.Empty<SystemCheck>();
    public IReadOnlyList<HealthComponent> Components { get; init; } = Array.Empty<HealthComponent>();
    public IReadOnlyList<HealthIssue> Issues { get; init; } = Array.Empty<HealthIssue>();
}

/// <summary>
/// One slice of the health scorecard. Score is nullable: a value with no
/// measurable basis must be omitted, never scored as zero — an unmeasured
/// component is NOT an observed failure (spec §6).
/// </summary>
public sealed class HealthComponent
{
    public required string Name { get; init; }
    public string Id { get; init; } = "";
    /// <summary>0..100, or null when this component could not be measured.</summary>
    public int? Score { get; init; }
    public string ScoreLabel => Score?.ToString() ?? "—";
    public double ScoreValue => Score ?? 0;
}

/// <summary>
/// What the Smart Scan has covered so far (spec §4.3) — drives the
/// reassurance line so the wait reads as progress, not a hang.
/// </summary>
public sealed class SmartScanProgress
{
    public required string Step { get; init; }
    public int CompletedSteps { get; init; }
    public int TotalSteps { get; init; }
    public bool IsDone { get; init; }
}

/// <summary>One device and the state of its installed driver.</summary>
public sealed class DriverDevice
{
    public required string Id { get; init; }
    public required string Name { get; init; }
    public string ClassName { get; init; } = "";
    public string Manufacturer { get; init; } = "";
    public string Version { get; init; } = "";
    public DateTime? DriverDate { get; init; }
    public bool IsSigned { get; init; } = true;
    public int ErrorCode { get; init; }
    public required string ErrorText { get; init; }
    public required HealthStatus Status { get; init; }
    public required string StatusLabel { get; init; }
    public bool HasProblem { get; init; }
    public bool IsOld { get; init; }
    public string Note { get; init; } = "";

    public string DateLabel => DriverDate?.ToString("yyyy-MM-dd") ?? CoreLoc.T("drv.dateUnknown");
    public string SignedLabel => IsSigned ? CoreLoc.T("drv.yes") : CoreLoc.T("drv.no");
}

/// <summary>The result of one driver scan.</summary>
public sealed class DriverScanResult
{
    public int ProblemCount { get; init; }
    public int OldCount { get; init; }
    public IReadOnlyList<DriverDevice> Devices { get; init; } = Array.Empty<DriverDevice>();
}

/// <summary>A problem found inside Windows, with where to go to act on it.</summary>
public sealed class HealthIssue
{
    public required string Category { get; init; }
    public required HealthStatus Severity { get; init; }
    public required string Text { get; init; }
    /// <summary>The section where the user can act on this issue, if any.</summary>
    public AppSection? Target { get; init; }

    public bool IsIssue => Severity == HealthStatus.Issue;
}

/// <summary>The full result of one Smart Scan (spec §6.1).</summary>
public sealed record SmartScanResult
{
    public required HealthSnapshot Health { get; init; }
    public required JunkScanResult Junk { get; init; }
    public IReadOnlyList<StartupEntry> Startup { get; init; } = Array.Empty<StartupEntry>();
    public DriveOverview? Storage { get; init; }
    public IReadOnlyList<LargeFileEntry> LargeFiles { get; init; } = Array.Empty<LargeFileEntry>();
    public IReadOnlyList<PrivacyTarget> Privacy { get; init; } = Array.Empty<PrivacyTarget>();
    public IReadOnlyList<string> CompletedSteps { get; init; } = Array.Empty<string>();
    public bool IsFullScan { get; init; }
    public DateTimeOffset CompletedAt { get; init; } = DateTimeOffset.Now;
}

/// <summary>Windows Defender + Firewall status, for the Security card.</summary>
public sealed class SecurityStatus
{
    public IReadOnlyList<SecurityStatusItem> Items { get; init; } = Array.Empty<SecurityStatusItem>();
    public int IssueCount { get; init; }
    public int WarningCount { get; init; }
    public bool AllUnknown { get; init; }
}

/// <summary>One security control's status, and where to turn it back on.</summary>
public sealed class SecurityStatusItem
{
    public required string Id { get; init; }
    public required string Name { get; init; }
    public required HealthStatus Status { get; init; }
    public required string Detail { get; init; }
    /// <summary>A ms-settings: URI for the relevant Windows Security page.</summary>
    public string? SettingsUri { get; init; }
}

/// <summary>
/// Physical status for one disk, read from Windows Storage — SMART data, not
/// performance counters. A disk that reports nothing of its own is shown as
/// "Unknown", never as Healthy, because we cannot say it is healthy.
/// </summary>
public sealed class DiskHealthInfo
{
    public required string DeviceId { get; init; }     // e.g. "\\.\PHYSICALDRIVE0"
    public required string Model { get; init; }
    public required HealthStatus Status { get; init; }
    public long SizeBytes { get; init; }
    public int? TemperatureCelsius { get; set; }
    /// <summary>Life already used, 0–100 (SSDs report this as a wear percentage).</summary>
    public int? WearPercent { get; set; }
    public long? PowerOnHours { get; set; }

    public string MediaType { get; init; } = CoreLoc.T("disk.unknown");
    public string BusType { get; init; } = "";
    /// <summary>Plain-language Windows health state, already in the user's language.</summary>
    public string StatusLabel { get; init; } = CoreLoc.T("disk.unknown");
    public string DriveLetters { get; set; } = "";

    public string TemperatureLabel => TemperatureCelsius is { } c ? $"{c}°C" : CoreLoc.T("disk.notReported");
    public string WearLabel => WearPercent is { } w ? CoreLoc.F("disk.usedPct", w) : CoreLoc.T("disk.notReported");
    public string SizeLabel => SizeBytes <= 0 ? "—" : ByteFormatter.ToSize(SizeBytes);
}

/// <summary>
/// What Windows Update knows about pending updates. An empty
/// <see cref="PendingTitles"/> with <see cref="Checked"/> true genuinely means
/// "up to date"; <see cref="Checked"/> false means we *could not ask*, which
/// is reported as Unknown and never presented as up to date.
/// </summary>
public sealed class WindowsUpdateStatus
{
    public bool Checked { get; init; }
    public string? Error { get; init; }
    public int PendingTotal { get; init; }
    public int PendingDrivers { get; init; }
    public int PendingOptional { get; init; }
    public IReadOnlyList<string> PendingTitles { get; init; } = Array.Empty<string>();
    public DateTime? LastChecked { get; init; }

    public bool IsUpToDate => Checked && PendingTotal == 0;
    public string LastCheckedLabel =>
        LastChecked is { } t
            ? (t.Date == DateTime.Today ? CoreLoc.F("wu.today", t.ToString("t")) : t.ToString("g"))
            : CoreLoc.T("wu.never");
}

/// <summary>Live system load — read-only, never itself a reason to alarm.</summary>
public sealed class PerformanceSnapshot
{
    public double CpuPercent { get; init; }
    public double RamPercent { get; init; }
    /// <summary>Busiest fixed drive, by active time.</summary>
    public double DiskPercent { get; init; }
    /// <summary>GPU utilisation, or null where no counter is available.</summary>
    public double? GpuPercent { get; init; }
    public int ProcessCount { get; init; }
    /// <summary>Visible windows — a proxy for "apps you are actually using".</summary>
    public int WindowedApps { get; init; }
    public int BackgroundCount => Math.Max(0, ProcessCount - WindowedApps);
}

/// <summary>One past scan, kept so a user can see whether they are improving.</summary>
public sealed class ScanRunRecord
{
    public required string Id { get; init; }
    public DateTimeOffset FinishedAt { get; init; }
    public int Score { get; init; }
    public int IssueCount { get; init; }
    public long JunkBytes { get; init; }
    public int StartupHeavy { get; init; }
    public int PrivacyItems { get; init; }
    public bool IsFull { get; init; }

    public string WhenLabel =>
        FinishedAt.Date == DateTimeOffset.Now.Date ? CoreLoc.F("hist.today", FinishedAt.ToString("t"))
        : FinishedAt.Date == DateTimeOffset.Now.Date.AddDays(-1) ? CoreLoc.F("hist.yesterday", FinishedAt.ToString("t"))
        : FinishedAt.ToString("g");
    public string JunkLabel => ByteFormatter.ToSize(JunkBytes);
    public string IssuesLabel => IssueCount == 0 ? CoreLoc.T("hist.noIssues")
        : IssueCount == 1 ? CoreLoc.F("hist.issues1", IssueCount)
        : CoreLoc.F("hist.issuesN", IssueCount);
}

/// <summary>
/// One fixable trouble (spec §7). Every fix is safe to run, needs
/// confirmation, and never acts on Windows-protected or user material.
/// </summary>
public sealed class TroubleCase
{
    /// <summary>Trouble key: "explorer", "windows-search".</summary>
    public required string Id { get; init; }
    public required string Title { get; init; }
    public required string Summary { get; init; }
    public required HealthStatus Status { get; init; }
    public required string Detail { get; init; }

    // Read-only Windows tool to open — never an automatic action.
    public string ActionId { get; init; } = "";
    public string ActionLabel { get; init; } = "Open Windows tool";
    public string RecommendedAction { get; init; } = "";

    // The one safe fix this trouble may run.
    public string FixId { get; init; } = "";
    public string FixLabel { get; init; } = "Fix";
    public string FixConfirm { get; init; } = "";
    public bool CanFix { get; init; }
    public bool FixNeedsAdmin { get; init; }

    /// <summary>Detected stale/missing entries — counts and paths only, deleted by the fix.</summary>
    public IReadOnlyList<string> Findings { get; init; } = Array.Empty<string>();
}
