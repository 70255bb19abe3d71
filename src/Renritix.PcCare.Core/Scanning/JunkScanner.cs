/*
 * Scans a fixed set of temp, cache, crash-dump and log locations on a background thread and
 * reports, per category, which existing paths hold data and how large they are. Scan builds nine
 * category results in a fixed order. Every category except the Recycle Bin goes through Build,
 * which consumes a lazily yielded ScanTarget sequence from one of the target methods, drops
 * duplicates, user exclusions and DoNotTouch paths, and then measures what remains. The Recycle
 * Bin is sized by a single query and reported as one item. The code only reads and measures; the
 * result carries sizes, counts, safety ratings and admin requirements.
 */
using System.Security.Cryptography;
using System.Text;
using Renritix.PcCare.Core.Classification;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Persistence;
using Renritix.PcCare.Core.Support;
using Renritix.PcCare.Core.Windows;
using Serilog;

namespace Renritix.PcCare.Core.Scanning;

/// <summary>Finds disk-consuming junk: temporary files, update caches, browser caches,
/// old logs, crash dumps and thumbnail caches.</summary>
public sealed class JunkScanner
{
    public async Task<JunkScanResult> ScanAsync(IProgress<string>? progress = null, CancellationToken cancellationToken = default)
    {
        // The synchronous scan runs on the thread pool so the caller's thread isn't blocked.
        // Passing the token to Task.Run gives a canceled task without running the scan if
        // cancellation is already requested. ConfigureAwait(false) lets the continuation resume on
        // any thread.
        return await Task.Run(() => Scan(progress, cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    private JunkScanResult Scan(IProgress<string>? progress, CancellationToken cancellationToken)
    {
        // The collection initializer calls each Build in order, so progress messages arrive in
        // this same category order. Each target enumerable is only walked inside Build, so
        // directory probing happens there.
        var categories = new List<CategoryScanResult>
        {
            Build(CoreLoc.T("junk.winTemp"), ScanCategory.TemporaryFiles, SafetyClass.Safe, progress, cancellationToken, TempTargets()),
            Build(CoreLoc.T("junk.wuCache"), ScanCategory.WindowsCache, SafetyClass.Caution, progress, cancellationToken, WindowsCacheTargets()),
            Build(CoreLoc.T("junk.browser"), ScanCategory.BrowserCache, SafetyClass.Safe, progress, cancellationToken, BrowserCacheTargets()),
            RecycleBin(progress),
            Build(CoreLoc.T("junk.thumbs"), ScanCategory.Thumbnails, SafetyClass.Safe, progress, cancellationToken, ThumbnailTargets()),
            Build(CoreLoc.T("junk.dumps"), ScanCategory.CrashDumps, SafetyClass.Safe, progress, cancellationToken, CrashDumpTargets()),
            Build(CoreLoc.T("junk.logs"), ScanCategory.Logs, SafetyClass.Caution, progress, cancellationToken, LogTargets()),
            Build(CoreLoc.T("junk.appCaches"), ScanCategory.ApplicationCaches, SafetyClass.Safe, progress, cancellationToken, AppCacheTargets()),
            Build(CoreLoc.T("junk.delivery"), ScanCategory.DeliveryOptimization, SafetyClass.Caution, progress, cancellationToken, DeliveryTargets())
        };

        // CompletedAt uses local time with its offset, not UTC.
        return new JunkScanResult { Categories = categories, CompletedAt = DateTimeOffset.Now };
    }

    /// <summary>Size of the Recycle Bin. "Empty Recycle Bin" is the only user-facing action
    /// for this category — it goes through Shell once, rather than per-file deletion.</summary>
    private static CategoryScanResult RecycleBin(IProgress<string>? progress)
    {
        progress?.Report(CoreLoc.T("junk.checking"));
        // The query returns the total byte size and item count of the bin as one tuple.
        var (sizeBytes, itemCount) = RecycleBinApi.Query();

        // FileCount is clamped before the narrowing cast, so a count of 3,000,000,000 becomes
        // 2,147,483,647 instead of wrapping negative.
        var item = new CleanableItem
        {
            Id = "recycle-bin",
            Category = ScanCategory.RecycleBin,
            Safety = SafetyClass.Safe,
            DisplayName = CoreLoc.T("junk.recycle"),
            Path = "Recycle Bin",
            Reason = CoreLoc.T("junk.recycleReason"),
            SizeBytes = sizeBytes,
            FileCount = (int)Math.Min(itemCount, int.MaxValue),
            IsDirectory = false,
            RequiresAdmin = false
        };

        // An empty bin (zero bytes and zero items) yields a category with no items, matching how
        // Build omits empty targets.
        return new CategoryScanResult
        {
            Category = ScanCategory.RecycleBin,
            DisplayName = CoreLoc.T("junk.recycleCat"),
            DefaultSafety = SafetyClass.Safe,
            Items = sizeBytes > 0 || itemCount > 0 ? [item] : []
        };
    }

    /// <summary>
    /// Path may name a directory or a single file; RequiresAdmin defaults to false and is copied
    /// onto the resulting item unchanged.
    /// </summary>
    private readonly record struct ScanTarget(string Name, string Path, string Reason, bool RequiresAdmin = false);

    /// <summary>
    /// Each item's safety combines the category's declared class with a per-path rating, so one
    /// path can be rated stricter than its category.
    /// </summary>
    private static CategoryScanResult Build(string displayName, ScanCategory category, SafetyClass declared,
        IProgress<string>? progress, CancellationToken cancellationToken, IEnumerable<ScanTarget> targets)
    {
        progress?.Report(CoreLoc.F("junk.checkingCat", displayName));
        var items = new List<CleanableItem>();
        // Exclusions are loaded afresh on every Build call, once per category rather than once per
        // scan.
        var excluded = ExclusionFilter.Load();
        // Case-insensitive keys plus canonical paths catch targets that name the same folder
        // twice. For example, TMP commonly resolves to the same folder as Path.GetTempPath(), so
        // the second target is skipped.
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var target in targets)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var key = LongPath.Canonical(target.Path);
            // The duplicate check runs before the exclusion and safety checks, so a path skipped
            // for exclusion still counts as seen.
            if (!seen.Add(key)) continue;
            // Exclusion is tested against the raw path, not the canonical key.
            if (ExclusionFilter.IsExcluded(target.Path, excluded))
            {
                Log.Information("Skipped user-excluded path: {Path}", target.Path);
                continue;
            }

            var safety = ClassificationEngine.Combine(declared, target.Path);
            if (safety == SafetyClass.DoNotTouch)
            {
                Log.Warning("Skipped blocked path during junk scan: {Path}", target.Path);
                continue;
            }

            // Missing locations are skipped silently. This lets target methods yield paths without
            // checking that they exist.
            if (!Directory.Exists(target.Path) && !File.Exists(target.Path)) continue;

            FolderFootprint footprint;
            try
            {
                footprint = FileTreeWalker.Measure(target.Path, cancellationToken, 500000);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so it stops the whole scan. Any other measuring error
                // only drops this one target and is logged at Debug level.
                throw;
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "Could not measure {Path}", target.Path);
                continue;
            }

            // A target with no bytes and no files produces no item, so empty folders never appear
            // as cleanable.
            if (footprint.Bytes <= 0 && footprint.Files <= 0) continue;

            // Id is the first 12 hex characters (48 bits) of a SHA-256 over the UTF-8 bytes of the
            // raw path. It stays stable across scans for the same path string, but case variants
            // of one path get different Ids. IsDirectory is queried again at this point.
            items.Add(new CleanableItem
            {
                Id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(target.Path))).Substring(0, 12),
                Category = category,
                Safety = safety,
                DisplayName = target.Name,
                Path = target.Path,
                Reason = target.Reason,
                SizeBytes = footprint.Bytes,
                FileCount = footprint.Files,
                IsDirectory = Directory.Exists(target.Path),
                RequiresAdmin = target.RequiresAdmin
            });
        }

        // DefaultSafety keeps the declared class even when individual items were rated differently
        // by Combine.
        return new CategoryScanResult
        {
            Category = category,
            DisplayName = displayName,
            DefaultSafety = declared,
            Items = items
        };
    }

    private static IEnumerable<ScanTarget> TempTargets()
    {
        // The user temp path comes first, so later targets that resolve to the same folder are the
        // ones dropped as duplicates.
        yield return new ScanTarget(CoreLoc.T("junk.userTemp"), Path.GetTempPath(),
            CoreLoc.T("junk.userTempR"));

        var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        yield return new ScanTarget(CoreLoc.T("junk.localTemp"), Path.Combine(localAppData, "Temp"),
            CoreLoc.T("junk.localTempR"));

        var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        yield return new ScanTarget(CoreLoc.T("junk.winTempFolder"), Path.Combine(windows, "Temp"),
            CoreLoc.T("junk.winTempFolderR"));

        // TMP is yielded only when the variable is set and not blank.
        var tmp = Environment.GetEnvironmentVariable("TMP");
        if (!string.IsNullOrWhiteSpace(tmp))
        {
            yield return new ScanTarget(CoreLoc.T("junk.tmp"), tmp, CoreLoc.T("junk.tmpR"));
        }
    }

    private static IEnumerable<ScanTarget> WindowsCacheTargets()
    {
        var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        // This folder sits under the Windows directory, so it is flagged as needing elevation;
        // INetCache below is per-user and is not.
        yield return new ScanTarget(CoreLoc.T("junk.wuDl"), Path.Combine(windows, "SoftwareDistribution", "Download"),
            CoreLoc.T("junk.wuDlR"), RequiresAdmin: true);

        yield return new ScanTarget(CoreLoc.T("junk.inet"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Microsoft", "Windows", "INetCache"),
            CoreLoc.T("junk.inetR"));
        yield return new ScanTarget(CoreLoc.T("junk.font"), Path.Combine(windows, "ServiceProfiles", "LocalService",
                "AppData", "Local", "FontCache"),
            CoreLoc.T("junk.fontR"), RequiresAdmin: true);
    }

    private static IEnumerable<ScanTarget> BrowserCacheTargets()
    {
        var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        var roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        // Chromium family: each profile holds its own cache.
        foreach (var item in ChromeLikeProfiles(Path.Combine(local, "Google", "Chrome", "User Data"), "Chrome")) yield return item;
        // Each Chromium-based browser is probed through the same profile helper, which yields
        // nothing when that browser's User Data folder is absent.
        foreach (var item in ChromeLikeProfiles(Path.Combine(local, "Microsoft", "Edge", "User Data"), "Edge")) yield return item;
        foreach (var item in ChromeLikeProfiles(Path.Combine(local, "BraveSoftware", "Brave-Browser", "User Data"), "Brave")) yield return item;
        foreach (var item in ChromeLikeProfiles(Path.Combine(local, "Vivaldi", "User Data"), "Vivaldi")) yield return item;

        var opera = Path.Combine(local, "Opera Software", "Opera Stable", "Cache");
        // Opera stores its cache outside a profile tree, so it is checked directly and yielded
        // only if it exists.
        if (Directory.Exists(opera)) yield return new ScanTarget(CoreLoc.T("junk.opera"), opera, CoreLoc.T("junk.operaR"));
        var operaGx = Path.Combine(local, "Opera Software", "Opera GX Stable", "Cache");
        if (Directory.Exists(operaGx)) yield return new ScanTarget(CoreLoc.T("junk.operaGx"), operaGx, CoreLoc.T("junk.operaGxR"));

        // Firefox profiles
        var firefox = Path.Combine(roaming, "Mozilla", "Firefox", "Profiles");
        if (Directory.Exists(firefox))
        {
            // Every Firefox profile folder yields its cache2 subfolder, whether or not it exists;
            // Build drops the missing ones.
            foreach (var profile in Directory.GetDirectories(firefox))
            {
                yield return new ScanTarget(CoreLoc.F("junk.ffCache", Path.GetFileName(profile)), Path.Combine(profile, "cache2"),
                    CoreLoc.T("junk.ffCacheR"));
            }
        }
    }

    private static IEnumerable<ScanTarget> ChromeLikeProfiles(string userData, string browser)
    {
        if (!Directory.Exists(userData)) yield break;

        foreach (var profile in Directory.GetDirectories(userData))
        {
            var name = Path.GetFileName(profile);
            // Only "Default" and "Profile …" folders are treated as profiles; any other subfolder
            // of User Data is ignored.
            if (!name.Equals("Default", StringComparison.OrdinalIgnoreCase)
                && !name.StartsWith("Profile ", StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            // Each profile yields three cache subfolders. For example, "Profile 1" of Edge gives
            // its Cache, Code Cache and GPUCache folders as separate items.
            yield return new ScanTarget(CoreLoc.F("junk.brCache", browser, name), Path.Combine(profile, "Cache"),
                CoreLoc.F("junk.brCacheR", browser));
            yield return new ScanTarget(CoreLoc.F("junk.brCode", browser, name), Path.Combine(profile, "Code Cache"),
                CoreLoc.F("junk.brCodeR", browser));
            yield return new ScanTarget(CoreLoc.F("junk.brGpu", browser, name), Path.Combine(profile, "GPUCache"),
                CoreLoc.F("junk.brGpuR", browser));
        }
    }

    private static IEnumerable<ScanTarget> ThumbnailTargets()
    {
        var explorer = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Microsoft", "Windows", "Explorer");
        if (!Directory.Exists(explorer)) yield break;

        // Targets here are individual database files matched by pattern, so the resulting items
        // have IsDirectory false. The Explorer folder must exist first, or GetFiles would throw.
        foreach (var file in Directory.GetFiles(explorer, "thumbcache_*.db"))
            yield return new ScanTarget(CoreLoc.T("junk.thumb"), file, CoreLoc.T("junk.thumbR"));
        foreach (var file in Directory.GetFiles(explorer, "iconcache_*.db"))
            yield return new ScanTarget(CoreLoc.T("junk.icon"), file, CoreLoc.T("junk.iconR"));
    }

    private static IEnumerable<ScanTarget> CrashDumpTargets()
    {
        // The two per-user locations need no elevation. The Minidump folder under the Windows
        // directory is flagged as requiring admin.
        yield return new ScanTarget(CoreLoc.T("junk.userDump"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CrashDumps"),
            CoreLoc.T("junk.userDumpR"));
        yield return new ScanTarget(CoreLoc.T("junk.wer"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Microsoft", "Windows", "WER", "ReportArchive"),
            CoreLoc.T("junk.werR"));

        var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        yield return new ScanTarget(CoreLoc.T("junk.minidump"), Path.Combine(windows, "Minidump"),
            CoreLoc.T("junk.minidumpR"), RequiresAdmin: true);
    }

    private static IEnumerable<ScanTarget> LogTargets()
    {
        var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
        // Both log folders live under the Windows directory, so both are flagged as requiring
        // admin.
        yield return new ScanTarget(CoreLoc.T("junk.cbs"), Path.Combine(windows, "Logs", "CBS"),
            CoreLoc.T("junk.cbsR"), RequiresAdmin: true);
        yield return new ScanTarget(CoreLoc.T("junk.dism"), Path.Combine(windows, "Logs", "DISM"),
            CoreLoc.T("junk.dismR"), RequiresAdmin: true);
    }

    private static IEnumerable<ScanTarget> AppCacheTargets()
    {
        var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        // These targets are yielded unconditionally and none require admin; Build discards any
        // that don't exist on this machine.
        yield return new ScanTarget(CoreLoc.T("junk.d3d"), Path.Combine(local, "D3DSCache"),
            CoreLoc.T("junk.d3dR"));
        yield return new ScanTarget(CoreLoc.T("junk.nvdx"), Path.Combine(local, "NVIDIA", "DXCache"), CoreLoc.T("junk.nvdxR"));
        yield return new ScanTarget(CoreLoc.T("junk.nvgl"), Path.Combine(local, "NVIDIA", "GLCache"), CoreLoc.T("junk.nvglR"));
        yield return new ScanTarget(CoreLoc.T("junk.discord"), Path.Combine(local, "Discord", "Cache"), CoreLoc.T("junk.discordR"));
        yield return new ScanTarget(CoreLoc.T("junk.teams"), Path.Combine(local, "Microsoft", "Teams", "Cache"), CoreLoc.T("junk.teamsR"));
        yield return new ScanTarget(CoreLoc.T("junk.vscode"), Path.Combine(local, "Microsoft", "VSCode", "Cache"), CoreLoc.T("junk.vscodeR"));
    }

    private static IEnumerable<ScanTarget> DeliveryTargets()
    {
        // The cache sits under the common application data folder rather than a user profile,
        // hence RequiresAdmin.
        yield return new ScanTarget(CoreLoc.T("junk.do"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Microsoft", "Windows", "DeliveryOptimization", "Cache"),
            CoreLoc.T("junk.doR"), RequiresAdmin: true);
    }
}
