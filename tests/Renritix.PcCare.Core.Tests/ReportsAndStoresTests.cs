/*
 * Checks the report writers, the history and settings stores, the language tables and the log
 * setup, all of which write into the test's scratch data folders. Stores are read back through
 * fresh instances, so each test shows the data reached disk and not only memory. Tests that change
 * shared settings or the language put the defaults back in finally, because later tests read the
 * same files and globals.
 */
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Logging;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Persistence;
using Renritix.PcCare.Core.Reporting;
using Renritix.PcCare.Core.Support;
using static Renritix.PcCare.Core.Tests.TestEnvironment;

namespace Renritix.PcCare.Core.Tests;

public class ReportsAndStoresTests
{
    /// <summary>
    /// The privacy component has no Score, so reports must print a dash for it. The issue text
    /// carries &lt;, &gt; and &amp; to exercise escaping.
    /// </summary>
    private static SmartScanResult ScanResult(DateTimeOffset completedAt, int score) => new()
    {
        CompletedAt = completedAt,
        Junk = new JunkScanResult(),
        Health = new HealthSnapshot
        {
            Score = score,
            Condition = "Needs attention",
            Components = [new() { Id = "storage", Name = "Storage", Score = 81 }, new() { Id = "privacy", Name = "Privacy" }],
            Issues = [new() { Category = "Drivers", Severity = HealthStatus.Issue, Text = "<Camera> & Mic need a driver" }],
        },
    };

    [Fact]
    public void HealthReportsHoldScoreComponentsAndEscapedIssues()
    {
        string folder = NewFolder("health-reports");
        var result = ScanResult(new DateTimeOffset(2026, 12, 1, 9, 30, 0, TimeSpan.Zero), 74);

        // Both writers return the path of the file they created, and the test reads the content
        // back from that path.
        string txt = File.ReadAllText(HealthReportWriter.WriteTxt(result, folder));
        string html = File.ReadAllText(HealthReportWriter.WriteHtml(result, folder));

        // The text report keeps characters as written, while the HTML report must escape them.
        Assert.Contains("Health Score: 74 / 100 — Needs attention", txt);
        Assert.Contains("Storage      81", txt);
        Assert.Contains("Privacy      —", txt);
        Assert.Contains("[Issue] Drivers: <Camera> & Mic need a driver", txt);
        Assert.Contains("&lt;Camera&gt; &amp; Mic need a driver", html);
        Assert.DoesNotContain("<Camera>", html);
    }

    [Fact]
    public void CleanupReportIsWrittenUnderTheReportsFolder()
    {
        // 3 * 1024 * 1024 bytes must show as 3.0 MB. The note and the item path carry <, > and &
        // that the HTML must escape.
        var report = new CleanupReport { RunId = "20261201-093000-abc123", BytesFreed = 3 * 1024 * 1024, ItemsCleaned = 1, ItemsAttempted = 1, Notes = ["Blocked: <Login Data>"] };
        CleanableItem[] items = [new() { Id = "t", Category = ScanCategory.TemporaryFiles, Safety = SafetyClass.Caution, DisplayName = "User TEMP", Path = "/tmp/a&b", Reason = "" }];

        // Write returns a nullable path, and it must be non-null here for the directory check.
        string path = CleanupReportWriter.Write(report, items)!;

        // The report file must sit directly in AppPaths.Reports.
        Assert.Equal(AppPaths.Reports, Path.GetDirectoryName(path));
        string html = File.ReadAllText(path);
        Assert.Contains("3.0 MB", html);
        Assert.Contains("/tmp/a&amp;b", html);
        Assert.Contains("CAUTION", html);
        Assert.Contains("Blocked: &lt;Login Data&gt;", html);
    }

    [Fact]
    public void HistoryReadsRunsBackNewestFirst()
    {
        var store = new HistoryStore();
        string quarantine = NewFolder("quarantine-run");
        // This quarantine folder is never created, so the old run cannot be restored.
        string gone = Path.Combine(Scratch, "quarantine-gone");
        var first = new DateTimeOffset(2031, 1, 1, 8, 0, 0, TimeSpan.Zero);
        // Guid suffixes keep run ids distinct even though the store persists across tests.
        store.Add(new CleanupReport { RunId = "run-old-" + Guid.NewGuid(), StartedAt = first, BytesFreed = 10, ItemsCleaned = 1, QuarantinePath = gone });
        store.Add(new CleanupReport { RunId = "run-new-" + Guid.NewGuid(), StartedAt = first.AddHours(1), BytesFreed = 20, ItemsCleaned = 2, QuarantinePath = quarantine, RestorePointName = "rp" });
        store.AddScan(ScanResult(first.AddYears(1), 60));
        store.AddScan(ScanResult(first.AddYears(1).AddDays(1), 80));

        // Fresh store instances read back what was written, ordered newest StartedAt first, so the
        // later run comes before the earlier one.
        var runs = new HistoryStore().List();
        var scans = new HistoryStore().ListScans();

        Assert.Equal((20L, 2, "rp", true), (runs[0].BytesFreed, runs[0].ItemCount, runs[0].RestorePointName, runs[0].CanRestore));
        Assert.Equal((10L, false), (runs[1].BytesFreed, runs[1].CanRestore));
        // Take(2) looks only at the two newest scans. ScanResult gives each scan one issue, hence
        // IssueCount 1.
        Assert.Equal([80, 60], scans.Take(2).Select(s => s.Score));
        Assert.Equal(1, scans[0].IssueCount);
    }

    [Fact]
    public void SettingsSurviveANewStoreAndExclusionsCoverWhatIsInside()
    {
        string excluded = Path.Combine(Scratch, "Games");
        // The blank entry is dropped when exclusions are loaded.
        new AppSettingsStore().Update(s => { s.Theme = "dark"; s.Exclusions = [excluded, " "]; });
        try
        {
            var settings = new AppSettingsStore().Current;
            var exclusions = ExclusionFilter.Load();

            Assert.Equal("dark", settings.Theme);
            Assert.Equal([excluded], exclusions);
            // A path with a trailing separator, or any path inside the folder, counts as excluded.
            Assert.True(ExclusionFilter.IsExcluded(excluded + Path.DirectorySeparatorChar, exclusions));
            Assert.True(ExclusionFilter.IsExcluded(Path.Combine(excluded, "cache", "shader.bin"), exclusions));
            // Matching stops at folder boundaries, so a sibling whose name merely starts with
            // Games is not excluded.
            Assert.False(ExclusionFilter.IsExcluded(excluded + "Backup", exclusions));
        }
        finally
        {
            // Restores the default theme and empty exclusions for other tests that read the same
            // settings file.
            new AppSettingsStore().Update(s => { s.Theme = "system"; s.Exclusions.Clear(); });
        }
    }

    [Fact]
    public void LanguagesTranslateStringsAndModelLabels()
    {
        try
        {
            // A region tag such as fr-FR still reaches the French strings.
            CoreLoc.SetLanguage("fr-FR");
            Assert.Equal("Bon état", CoreLoc.T("cond.good"));
            Assert.Equal("Moyen", new StartupEntry { Id = "a", Name = "a", Command = "a", Location = "Run", Impact = StartupImpact.Medium }.ImpactLabel);
            CoreLoc.SetLanguage("es");
            // F fills the placeholders of a keyed format string, here with the drive and the
            // percentage.
            Assert.Equal("El disco C: está al 91%", CoreLoc.F("iss.driveFull", "C:", 91));
            // A language given by its own name is accepted too. An entry with no Impact set shows
            // that language's unmeasured label.
            CoreLoc.SetLanguage("Kreyòl ayisyen");
            Assert.Equal("Pa mezire", new StartupEntry { Id = "a", Name = "a", Command = "a", Location = "Run" }.ImpactLabel);
            // An unknown key comes back unchanged instead of throwing.
            Assert.Equal("no.such.key", CoreLoc.T("no.such.key"));
        }
        finally
        {
            CoreLoc.SetLanguage("en");
        }
    }

    [Fact]
    public void LoggingWritesToTheLogsFolder()
    {
        LogBootstrapper.Start();
        Serilog.Log.Information("Scan started for {Drive}", "C:");
        // CloseAndFlush gets the line onto disk before the file is read. Assert.Single also
        // requires exactly one matching log file.
        Serilog.Log.CloseAndFlush();

        string log = Assert.Single(Directory.GetFiles(AppPaths.Logs, "renritix-*.log"));
        Assert.Contains("[INF] Scan started for C:", File.ReadAllText(log));
    }
}
