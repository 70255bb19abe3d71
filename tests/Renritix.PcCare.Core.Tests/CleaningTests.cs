using System.Text.Json;
using Renritix.PcCare.Core.Classification;
using Renritix.PcCare.Core.Cleaning;
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Persistence;
using Renritix.PcCare.Core.Safety;
using Renritix.PcCare.Core.Scanning;
using static Renritix.PcCare.Core.Tests.TestEnvironment;

namespace Renritix.PcCare.Core.Tests;

public class CleaningTests
{
    private static readonly string LocalTemp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp");

    [Fact]
    public async Task JunkScanFindsTempFilesAndSkipsExcludedFolders()
    {
        string temp = FreshTemp();
        WriteFile(Path.Combine(temp, "setup.log"), 1000);
        WriteFile(Path.Combine(temp, "cache", "blob.bin"), 2500);
        // This file lies in an excluded folder. So the single expected item holds only the two
        // files above: 1000 + 2500 = 3500 bytes.
        WriteFile(Path.Combine(LocalTemp, "excluded.tmp"), 700);
        // Settings persist across store instances and across tests, so the finally block must
        // clear the exclusion again.
        new AppSettingsStore().Update(s => s.Exclusions = [LocalTemp]);
        try
        {
            var result = await new JunkScanner().ScanAsync();

            var tempCategory = Assert.Single(result.Categories, c => c.Category == ScanCategory.TemporaryFiles);
            Assert.Equal("Windows temporary files", tempCategory.DisplayName);
            var item = Assert.Single(tempCategory.Items);
            // The scanner may report a folder with a trailing separator, so the separator is
            // trimmed before comparing.
            Assert.Equal(temp, Path.TrimEndingDirectorySeparator(item.Path));
            Assert.Equal(3500, item.SizeBytes);
            Assert.Equal(2, item.FileCount);
            Assert.True(item.IsDirectory);
        }
        finally
        {
            new AppSettingsStore().Update(s => s.Exclusions.Clear());
        }
    }

    [Fact]
    public async Task CleanupQuarantinesSelectedFilesAndSkipsProtectedItems()
    {
        // SystemRestore is present, so a restore point can be made when the process is elevated.
        string machine = UseMachine("""{ "SystemRestore": [] }""");
        string temp = FreshTemp();
        WriteFile(Path.Combine(temp, "old.tmp"), 4000);
        WriteFile(Path.Combine(temp, "setup", "part.cab"), 6000);
        string passwords = Path.Combine(Scratch, "profile", "Login Data");
        WriteFile(passwords, 100);
        CleanableItem[] items =
        [
            new() { Id = "temp", Category = ScanCategory.TemporaryFiles, Safety = SafetyClass.Safe, DisplayName = "User TEMP", Path = temp, Reason = "", SizeBytes = 10000, FileCount = 2 },
            new() { Id = "marked", Category = ScanCategory.Logs, Safety = SafetyClass.DoNotTouch, DisplayName = "Marked", Path = temp, Reason = "" },
            new() { Id = "store", Category = ScanCategory.BrowserCache, Safety = SafetyClass.Safe, DisplayName = "Passwords", Path = passwords, Reason = "", SizeBytes = 100, IsDirectory = false },
        ];

        var report = await new CleanupService(new QuarantineService(), new RestorePointService()).CleanAsync(new CleanupRequest { Items = items });

        // 4000 + 6000 bytes from the one cleaned folder; both blocked items count as skipped.
        Assert.Equal(10000, report.BytesFreed);
        Assert.Equal(1, report.ItemsCleaned);
        Assert.Equal(2, report.ItemsSkipped);
        Assert.Contains("Blocked: Marked", report.Notes);
        Assert.Contains("Blocked: Passwords", report.Notes);
        Assert.True(File.Exists(passwords));
        // The folder itself stays; only its contents move into quarantine.
        Assert.True(Directory.Exists(temp));
        Assert.Empty(Directory.EnumerateFileSystemEntries(temp));
        if (Environment.IsPrivilegedProcess)
        {
            Assert.Equal("RENRITIX PC CARE cleanup " + report.RunId, report.RestorePointName);
            Assert.Contains(report.RestorePointName!, File.ReadAllText(machine));
        }

        var manifest = JsonSerializer.Deserialize<QuarantineManifest>(File.ReadAllText(Path.Combine(report.QuarantinePath!, "manifest.json")))!;
        var entry = Assert.Single(manifest.Entries);
        Assert.Equal(temp, entry.OriginalPath);
        Assert.True(File.Exists(Path.Combine(entry.StoredPath, "old.tmp")));
        Assert.True(File.Exists(Path.Combine(entry.StoredPath, "setup", "part.cab")));
    }

    [Fact]
    public async Task CancelledCleanupKeepsTheManifestOfWhatItAlreadyMoved()
    {
        UseMachine("{}");
        string temp = FreshTemp();
        CleanableItem[] items = new[] { "a.log", "b.log", "c.log" }.Select(name =>
        {
            WriteFile(Path.Combine(temp, name), 100);
            return new CleanableItem { Id = name, Category = ScanCategory.Logs, Safety = SafetyClass.Safe, DisplayName = name, Path = Path.Combine(temp, name), Reason = "", SizeBytes = 100, IsDirectory = false };
        }).ToArray();
        using var cancel = new CancellationTokenSource();
        // Cancelling as b.log starts shows the cancellation is seen after b.log is moved and
        // before c.log is touched.
        var cancelOnSecondItem = new CallbackProgress(message => { if (message == "Cleaning b.log") cancel.Cancel(); });
        string quarantineRoot = Path.Combine(Support.AppPaths.Root, "Quarantine");
        // The quarantine folder is shared by all runs, so the new run is found by comparing
        // against this snapshot.
        var runsBefore = Directory.Exists(quarantineRoot) ? Directory.GetDirectories(quarantineRoot) : [];

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
            new CleanupService(new QuarantineService(), new RestorePointService()).CleanAsync(new CleanupRequest { Items = items }, cancelOnSecondItem, cancel.Token));

        string run = Assert.Single(Directory.GetDirectories(quarantineRoot).Except(runsBefore));
        var manifest = JsonSerializer.Deserialize<QuarantineManifest>(File.ReadAllText(Path.Combine(run, "manifest.json")))!;
        Assert.Equal([items[0].Path, items[1].Path], manifest.Entries.Select(e => e.OriginalPath));
        Assert.True(File.Exists(items[2].Path));
    }

    private sealed class CallbackProgress(Action<string> report) : IProgress<string>
    {
        public void Report(string value) => report(value);
    }

    [Fact]
    public async Task RecycleBinIsReportedByTheScanAndEmptiedByTheCleanup()
    {
        UseMachine("{}");
        string trash = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Trash");
        WriteFile(Path.Combine(trash, "files", "report.docx"), 3000);
        WriteFile(Path.Combine(trash, "files", "photos", "a.jpg"), 5000);
        WriteFile(Path.Combine(trash, "info", "report.docx.trashinfo"), 60);

        var scan = await new JunkScanner().ScanAsync();
        var bin = Assert.Single(Assert.Single(scan.Categories, c => c.Category == ScanCategory.RecycleBin).Items);
        // Only the files under files count: 3000 + 5000. The 60-byte trashinfo record is neither
        // counted nor listed.
        Assert.Equal(8000, bin.SizeBytes);
        Assert.Equal(2, bin.FileCount);

        var report = await new CleanupService(new QuarantineService(), new RestorePointService()).CleanAsync(new CleanupRequest { Items = [bin] });

        Assert.Equal(8000, report.BytesFreed);
        Assert.Empty(Directory.EnumerateFileSystemEntries(Path.Combine(trash, "files")));
        Assert.Empty(Directory.EnumerateFileSystemEntries(Path.Combine(trash, "info")));
        // The machine has no SystemRestore class, so no restore point is made. The note then
        // depends on elevation.
        Assert.Null(report.RestorePointName);
        Assert.Contains(CoreLoc.T(Environment.IsPrivilegedProcess ? "cln.restoreOff" : "cln.restoreNoAdmin"), report.Notes);
    }

    [Fact]
    public void ClassificationProtectsRootsProfilesAndPasswordStores()
    {
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        // A drive root and the profile root, even with a trailing separator, are never cleanable.
        Assert.Equal(SafetyClass.DoNotTouch, ClassificationEngine.ClassifyPath(Path.GetPathRoot(Scratch)!));
        Assert.Equal(SafetyClass.DoNotTouch, ClassificationEngine.ClassifyPath(home + Path.DirectorySeparatorChar));
        Assert.Equal(SafetyClass.Safe, ClassificationEngine.ClassifyPath(Path.Combine(home, ".cache")));
        Assert.Equal(SafetyClass.DoNotTouch, ClassificationEngine.ClassifyPath(Path.Combine(Scratch, "Default", "Login Data")));
        Assert.Equal(SafetyClass.DoNotTouch, ClassificationEngine.ClassifyPath(Path.Combine(Scratch, "profile", "key4.db")));
        Assert.Equal(SafetyClass.Safe, ClassificationEngine.ClassifyPath(Path.Combine(Scratch, "Default", "Cache")));
        // Combine keeps the stricter of the given class and the class of the path.
        Assert.Equal(SafetyClass.Caution, ClassificationEngine.Combine(SafetyClass.Caution, Path.Combine(Scratch, "Logs")));
        // A Safe category cannot override a password store found by path.
        Assert.Equal(SafetyClass.DoNotTouch, ClassificationEngine.Combine(SafetyClass.Safe, Path.Combine(Scratch, "logins.json")));
    }
}
