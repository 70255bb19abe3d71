namespace Renritix.PcCare.Core.Models;

/// <summary>How safe a path is to clean, least to most protected.</summary>
public enum SafetyClass
{
    Safe,
    Caution,
    DoNotTouch
}

public enum HealthStatus
{
    Good,
    Warning,
    Issue,
    Unknown
}

/// <summary>Estimated boot impact; NotMeasured is the default for an entry with no estimate.</summary>
public enum StartupImpact
{
    NotMeasured,
    Low,
    Medium,
    High
}

public enum ScanCategory
{
    TemporaryFiles,
    WindowsCache,
    BrowserCache,
    RecycleBin,
    Thumbnails,
    CrashDumps,
    Logs,
    ApplicationCaches,
    DeliveryOptimization
}

/// <summary>The app's sections a health issue can point the user to.</summary>
public enum AppSection
{
    Cleaner,
    Startup,
    Storage,
    Drivers,
    WindowsUpdate,
    DiskHealth,
    Security,
    RepairCenter,
    System,
    Privacy
}
