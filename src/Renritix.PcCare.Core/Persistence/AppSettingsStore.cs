using System.IO;
using System.Text.Json;
using Renritix.PcCare.Core.Support;

namespace Renritix.PcCare.Core.Persistence;

/// <summary>UI preferences the user can change from Settings.</summary>
public sealed class AppSettings
{
    public string Theme { get; set; } = "system";
    public bool CloseToTray { get; set; }
    public bool StartWithWindows { get; set; }
    public bool Notifications { get; set; } = true;
    public string Mode { get; set; } = "standard";
    public string Language { get; set; } = "en";
    public List<string> Exclusions { get; set; } = new();
    public DateTimeOffset? LastUpdateCheck { get; set; }
    /// <summary>Base URL of the online update feed (empty = no update server configured).</summary>
    public string UpdateFeedUrl { get; set; } = "";
    /// <summary>License key entered by the user (empty = no license entered).</summary>
    public string LicenseKey { get; set; } = "";
    /// <summary>True once the first-run onboarding has been completed or dismissed.</summary>
    public bool OnboardingDone { get; set; }
}

public sealed class AppSettingsStore
{
    private readonly string _file;

    public AppSettingsStore()
    {
        AppPaths.EnsureCreated();
        _file = Path.Combine(AppPaths.Data, "settings.json");
        Current = Load();
    }

    public AppSettings Current { get; private set; }

    public void Update(Action<AppSettings> change)
    {
        change(Current);
        try
        {
            File.WriteAllText(_file, JsonSerializer.Serialize(Current, new JsonSerializerOptions { WriteIndented = true }));
        }
        catch (Exception ex)
        {
            Serilog.Log.Warning(ex, "Could not save app settings");
        }
    }

    private AppSettings Load()
    {
        try
        {
            if (File.Exists(_file))
            {
                return JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(_file)) ?? new AppSettings();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Warning(ex, "Could not read app settings");
        }
        return new AppSettings();
    }
}

/// <summary>
/// Exclusion paths the user added so future scans and cleanups skip
/// these folders entirely. Paths match by prefix (a folder excludes
/// everything inside it). Stored inside settings.json.
/// </summary>
public static class ExclusionFilter
{
    public static IReadOnlyList<string> Load()
        => new AppSettingsStore().Current.Exclusions.Where(e => !string.IsNullOrWhiteSpace(e)).ToList();

    public static bool IsExcluded(string path, IReadOnlyList<string> exclusions)
    {
        string trimmed = path.TrimEnd(Path.DirectorySeparatorChar);
        return exclusions.Any(e =>
            trimmed.Equals(e.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase) ||
            trimmed.StartsWith(e.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));
    }
}
