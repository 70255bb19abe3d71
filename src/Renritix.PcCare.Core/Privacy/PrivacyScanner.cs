/*
 * Builds the current user's list of browser privacy targets (caches, cookies and history), each
 * with a size, a safety class and a preselection flag. Chrome-based browsers are checked per
 * profile, both Opera variants at fixed roaming and local roots, and Firefox per profile
 * directory. Every entry except Firefox history goes through Add, which skips paths that do not
 * exist, measures the rest and derives an id that stays the same for the same path and kind on
 * every scan. Cancellation is checked per profile and also passed into folder measurement.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Renritix.PcCare.Core.Classification;
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Support;

namespace Renritix.PcCare.Core.Privacy;

/// <summary>
/// Finds browser caches, cookies and history. Chrome/Edge/Brave/Vivaldi
/// store per-profile folders; Opera uses a single profile; Firefox uses
/// per-profile directories under Mozilla\Firefox\Profiles. Cookies are
/// flagged Caution and Firefox history DoNotTouch; neither is preselected —
/// clearing cookies logs the user out of sites.
/// </summary>
public sealed class PrivacyScanner
{
    public async Task<IReadOnlyList<PrivacyTarget>> ScanAsync(CancellationToken cancellationToken = default)
        => await Task.Run(() => Scan(cancellationToken), cancellationToken).ConfigureAwait(false);

    private static IReadOnlyList<PrivacyTarget> Scan(CancellationToken cancellationToken)
    {
        var items = new List<PrivacyTarget>();
        string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        AddChromeLike(items, "Chrome", Path.Combine(local, "Google", "Chrome", "User Data"), cancellationToken);
        AddChromeLike(items, "Edge", Path.Combine(local, "Microsoft", "Edge", "User Data"), cancellationToken);
        AddChromeLike(items, "Brave", Path.Combine(local, "BraveSoftware", "Brave-Browser", "User Data"), cancellationToken);
        AddChromeLike(items, "Vivaldi", Path.Combine(local, "Vivaldi", "User Data"), cancellationToken);
        AddOpera(items, "Opera", Path.Combine(roaming, "Opera Software", "Opera Stable"), Path.Combine(local, "Opera Software", "Opera Stable"), cancellationToken);
        AddOpera(items, "Opera GX", Path.Combine(roaming, "Opera Software", "Opera GX Stable"), Path.Combine(local, "Opera Software", "Opera GX Stable"), cancellationToken);
        AddFirefox(items, Path.Combine(roaming, "Mozilla", "Firefox", "Profiles"), cancellationToken);

        return items;
    }

    private static void AddChromeLike(List<PrivacyTarget> items, string browser, string userData, CancellationToken cancellationToken)
    {
        if (!Directory.Exists(userData)) return;
        foreach (string profile in Directory.GetDirectories(userData))
        {
            cancellationToken.ThrowIfCancellationRequested();
            string name = Path.GetFileName(profile);
            // Only folders named Default or starting with "Profile " count as profiles; every
            // other folder under User Data is skipped.
            if (!name.Equals("Default", StringComparison.OrdinalIgnoreCase)
                && !name.StartsWith("Profile ", StringComparison.OrdinalIgnoreCase))
            {
                continue; // only real user profiles
            }
            Add(items, browser, CoreLoc.T("priv.cache"), Path.Combine(profile, "Cache"), SafetyClass.Safe, CoreLoc.T("priv.cacheNote"), cancellationToken);
            Add(items, browser, CoreLoc.T("priv.cookies"), Path.Combine(profile, "Network", "Cookies"), SafetyClass.Caution, CoreLoc.T("priv.cookieNote"), cancellationToken);
            // The same History file is listed twice under different kinds; because the id hashes
            // path and kind, the two entries get different ids but the same size.
            Add(items, browser, CoreLoc.T("priv.history"), Path.Combine(profile, "History"), SafetyClass.Safe, CoreLoc.T("priv.histNote"), cancellationToken);
            // Downloads live inside the History DB alongside visits.
            Add(items, browser, CoreLoc.T("priv.downloads"), Path.Combine(profile, "History"), SafetyClass.Safe, CoreLoc.T("priv.dlNote"), cancellationToken);
        }
    }

    private static void AddOpera(List<PrivacyTarget> items, string browser, string roamingRoot, string localRoot, CancellationToken cancellationToken)
    {
        // The Opera roots are not checked here; Add skips each path that is missing.
        cancellationToken.ThrowIfCancellationRequested();
        Add(items, browser, CoreLoc.T("priv.cache"), Path.Combine(localRoot, "Cache"), SafetyClass.Safe, CoreLoc.T("priv.cacheNote"), cancellationToken);
        Add(items, browser, CoreLoc.T("priv.cookies"), Path.Combine(roamingRoot, "Cookies"), SafetyClass.Caution, CoreLoc.T("priv.cookieNote"), cancellationToken);
        Add(items, browser, CoreLoc.T("priv.history"), Path.Combine(roamingRoot, "History"), SafetyClass.Safe, CoreLoc.T("priv.histNote"), cancellationToken);
    }

    private static void AddFirefox(List<PrivacyTarget> items, string profiles, CancellationToken cancellationToken)
    {
        if (!Directory.Exists(profiles)) return;
        foreach (string profile in Directory.GetDirectories(profiles))
        {
            cancellationToken.ThrowIfCancellationRequested();
            Add(items, "Firefox", CoreLoc.T("priv.cache"), Path.Combine(profile, "cache2"), SafetyClass.Safe, CoreLoc.T("priv.ffCache"), cancellationToken);
            Add(items, "Firefox", CoreLoc.T("priv.cookies"), Path.Combine(profile, "cookies.sqlite"), SafetyClass.Caution, CoreLoc.T("priv.ffCookie"), cancellationToken);
            // This entry bypasses Add: it is added whether or not places.sqlite exists, with size
            // 0, never selected, and its id hashes the profile path plus "|history" rather than
            // the file path and kind.
            items.Add(new PrivacyTarget
            {
                Id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(profile + "|history"))).Substring(0, 12),
                Browser = "Firefox",
                Kind = CoreLoc.T("priv.history"),
                Path = Path.Combine(profile, "places.sqlite"),
                Safety = SafetyClass.DoNotTouch,
                SizeBytes = 0,
                Selected = false,
                Note = CoreLoc.T("priv.ffPlaces")
            });
        }
    }

    private static void Add(List<PrivacyTarget> items, string browser, string kind, string path, SafetyClass safety, string note, CancellationToken cancellationToken)
    {
        // The classification override runs first, so a path ClassificationEngine marks DoNotTouch
        // stays DoNotTouch whatever the caller passed, and so is never preselected.
        if (ClassificationEngine.ClassifyPath(path) == SafetyClass.DoNotTouch)
        {
            safety = SafetyClass.DoNotTouch;
        }

        if (!File.Exists(path) && !Directory.Exists(path)) return;
        // A single file counts as its length with a count of 1; a folder is measured by
        // FileTreeWalker.Measure with the token and 500_000.
        FolderFootprint size = File.Exists(path)
            ? new FolderFootprint(new FileInfo(path).Length, 1)
            : FileTreeWalker.Measure(path, cancellationToken, 500_000);

        // The id is the first 12 hex characters of the SHA-256 of "path|kind", so it is the same
        // across scans of the same profile.
        string id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(path + "|" + kind))).Substring(0, 12);
        // Only Safe targets start selected; Caution cookies and DoNotTouch entries need an
        // explicit choice.
        items.Add(new PrivacyTarget
        {
            Id = id,
            Browser = browser,
            Kind = kind,
            Path = path,
            Safety = safety,
            SizeBytes = size.Bytes,
            Selected = safety == SafetyClass.Safe,
            Note = note
        });
    }
}
