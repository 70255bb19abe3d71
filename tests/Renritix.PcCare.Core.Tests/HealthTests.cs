/*
 * Drives HealthEngine with hand-built junk results, startup entries, drive figures and system
 * checks, then checks the overall score, its condition wording, the ordered issue list and the
 * per-area component scores. Where the engine reads the machine, the test first writes a machine
 * file through UseMachine, so Evaluate and QuickChecks see only what the test supplies. The
 * Startup and Check helpers fill the required fields and derive the rest from the name.
 * QuickChecks also swaps the process's current folder and puts it back in finally, which works
 * only because the tests never run side by side.
 */
using Renritix.PcCare.Core.Health;
using Renritix.PcCare.Core.Models;
using static Renritix.PcCare.Core.Tests.TestEnvironment;

namespace Renritix.PcCare.Core.Tests;

public class HealthTests
{
    /// <summary>
    /// Sizes are whole binary gigabytes, so 85 * GB on a 100 * GB drive is exactly 85 % used.
    /// </summary>
    private const long GB = 1024L * 1024 * 1024;

    /// <summary>
    /// Id and Name both take the given name, so the display-name test below feeds its raw keys
    /// through these fields.
    /// </summary>
    private static StartupEntry Startup(string name, StartupImpact impact, bool enabled = true) =>
        new() { Id = name, Name = name, Command = name + ".exe", Location = "Run", Impact = impact, IsEnabled = enabled };

    private static SystemCheck Check(string id, HealthStatus status) =>
        new() { Id = id, Name = id, Status = status, Detail = id + " detail" };

    [Fact]
    public void EvaluateScoresPenaltiesAndPointsIssuesToTheirSections()
    {
        // An empty machine file gives the engine no devices to read, which is why the drivers
        // component stays null even though a drivers check is passed in.
        UseMachine("{}");
        var junk = new JunkScanResult
        {
            Categories = [new() { Category = ScanCategory.TemporaryFiles, DisplayName = "Temp", DefaultSafety = SafetyClass.Safe,
                Items = [new() { Id = "t", Category = ScanCategory.TemporaryFiles, Safety = SafetyClass.Safe, DisplayName = "t", Path = "t", Reason = "", SizeBytes = 6 * GB }] }]
        };
        // There are four entries, one of them disabled, yet the startup issue below reports two,
        // so not every entry counts toward the startup penalty.
        StartupEntry[] startup = [Startup("a", StartupImpact.High), Startup("b", StartupImpact.Medium), Startup("c", StartupImpact.Low), Startup("d", StartupImpact.High, enabled: false)];
        var storage = new DriveOverview { Root = "C:\\", TotalBytes = 100 * GB, UsedBytes = 85 * GB, FreeBytes = 15 * GB };
        // The Good storage check adds no issue, while the Issue and Warning checks supply the last
        // two entries of the issue list.
        SystemCheck[] checks = [Check("drivers", HealthStatus.Issue), Check("battery", HealthStatus.Warning), Check("storage", HealthStatus.Good)];

        var health = new HealthEngine().Evaluate(junk, startup, storage, checks);

        // 100 - junk 5 (6 GB x 0.9) - startup 8 (two heavy entries x 4) - fullness 12 (85 %) - issue 8 - warning 4
        Assert.Equal(63, health.Score);
        Assert.Equal("Poor condition", health.Condition);
        // Issues come in this order: junk, startup, drive fullness, then the drivers and battery
        // checks, with the battery warning pointing at the System section.
        Assert.Equal([AppSection.Cleaner, AppSection.Startup, AppSection.Storage, AppSection.Drivers, AppSection.System], health.Issues.Select(i => i.Target));
        Assert.Equal(HealthStatus.Issue, health.Issues[0].Severity);
        Assert.Equal("2 startup item(s) may slow down your PC", health.Issues[1].Text);
        Assert.Equal("Drive C:\\ is 85% full", health.Issues[2].Text);

        var scores = health.Components.ToDictionary(c => c.Id, c => c.Score);
        // Storage at 83 matches 100 minus the junk and fullness penalties (5 + 12), without the
        // check penalties.
        Assert.Equal(83, scores["storage"]);
        Assert.Equal(76, scores["startup"]);
        Assert.Equal(93, scores["system"]); // the battery warning
        // Evaluate was called without privacy or security input, so those areas are left
        // unmeasured as null instead of scoring 100.
        Assert.Null(scores["privacy"]);
        Assert.Null(scores["security"]);
        Assert.Null(scores["drivers"]); // the machine reports no devices: nothing measured
    }

    [Theory]
    [InlineData(70, 100)]
    [InlineData(75, 94)]
    [InlineData(85, 88)]
    [InlineData(95, 80)]
    public void StorageFullnessPenaltyStepsUp(int usedPercent, int score)
    {
        // FreeBytes is left at zero, so fullness must come from UsedBytes over TotalBytes. The
        // steps are 70 % costing nothing, 75 % costing 6, 85 % costing 12 and 95 % costing 20.
        var storage = new DriveOverview { Root = "C:\\", TotalBytes = 100 * GB, UsedBytes = usedPercent * GB };

        // With no junk, startup entries or checks, the fullness penalty is the only deduction from
        // 100.
        Assert.Equal(score, new HealthEngine().Evaluate(null, [], storage, []).Score);
    }

    [Fact]
    public void SecurityLowersTheScoreAndPrivacyItsComponent()
    {
        // A single firewall item with Issue status takes the security component down to 75.
        var security = new SecurityStatus
        {
            IssueCount = 1,
            Items = [new() { Id = "firewall", Name = "Firewall", Status = HealthStatus.Issue, Detail = "Firewall is off" }]
        };
        // One Safe and one Caution target bring the privacy component to 90 and add a Privacy
        // issue.
        PrivacyTarget[] privacy =
        [
            new() { Id = "1", Browser = "Chrome", Kind = "Cache", Path = "p", Safety = SafetyClass.Safe },
            new() { Id = "2", Browser = "Chrome", Kind = "Cookies", Path = "p", Safety = SafetyClass.Caution },
        ];

        // The two trailing arguments carry privacy and security. Storage is null here, so its
        // component is null too.
        var health = new HealthEngine().Evaluate(null, [], null, [], privacy, security);

        // 90 falls in the Good band, while 63 in the first test was Poor.
        Assert.Equal(90, health.Score);
        Assert.Equal("Good condition", health.Condition);
        Assert.Equal([AppSection.Privacy, AppSection.Security], health.Issues.Select(i => i.Target));
        var scores = health.Components.ToDictionary(c => c.Id, c => c.Score);
        Assert.Null(scores["storage"]);
        Assert.Equal(90, scores["privacy"]);
        Assert.Equal(75, scores["security"]);
    }

    [Fact]
    public void QuickChecksReadTheMachine()
    {
        // One of two devices has a non-zero error code, the only disk reports Pred Fail, real-time
        // protection is off and the battery is at 10 %. Of the two hotfixes, the one with the
        // later InstalledOn is reported.
        UseMachine("""
            {
              "Win32_QuickFixEngineering": [ { "HotFixID": "KB1", "InstalledOn": "2026-03-01" }, { "HotFixID": "KB2", "InstalledOn": "2026-11-12" } ],
              "Win32_PnPEntity": [ { "Name": "Camera", "ConfigManagerErrorCode": 28 }, { "Name": "Keyboard", "ConfigManagerErrorCode": 0 } ],
              "Win32_DiskDrive": [ { "DeviceID": "\\\\.\\PHYSICALDRIVE0", "Status": "Pred Fail" } ],
              "MSFT_MpComputerStatus": [ { "RealTimeProtectionEnabled": false } ],
              "Win32_Battery": [ { "EstimatedChargeRemaining": 10 } ]
            }
            """);
        // CurrentDirectory is process-wide, so its old value is saved here and restored in finally
        // whatever the asserts do.
        string folder = Environment.CurrentDirectory;
        // Off Windows the Windows folder is empty, so the CBS log is read from Logs/CBS below the current folder.
        Environment.CurrentDirectory = NewFolder("windows");
        // The log ends with the no-integrity-violations line, which yields the Good system-files
        // result.
        File.WriteAllText(Path.Combine(NewFolder("windows/Logs/CBS"), "CBS.log"), "Info CSI Verify complete\nWindows Resource Protection did not find any integrity violations.\n");
        try
        {
            var storage = new DriveOverview { Root = "C:\\", TotalBytes = 100 * GB, UsedBytes = 50 * GB, FreeBytes = 50 * GB };
            // One High startup entry is enough to turn the startup check to Warning, while 50 %
            // used keeps storage Good.
            var checks = new HealthEngine().QuickChecks(storage, [Startup("a", StartupImpact.High)]).ToDictionary(c => c.Id);

            // Every check must carry a non-blank detail, whatever its status.
            Assert.All(checks.Values, c => Assert.False(string.IsNullOrWhiteSpace(c.Detail)));
            Assert.Equal((HealthStatus.Good, "Last recorded hotfix: 2026-11-12"), (checks["windows-update"].Status, checks["windows-update"].Detail));
            // Only the device with a non-zero ConfigManagerErrorCode is counted, so Keyboard at 0
            // is not.
            Assert.Equal((HealthStatus.Issue, "1 device(s) need a driver or are not starting."), (checks["drivers"].Status, checks["drivers"].Detail));
            // The detail joins the disk's DeviceID and its raw status with a colon.
            Assert.Equal((HealthStatus.Issue, "\\\\.\\PHYSICALDRIVE0: Pred Fail"), (checks["disk-health"].Status, checks["disk-health"].Detail));
            Assert.Equal((HealthStatus.Good, "Last SFC log reports no integrity violations."), (checks["system-files"].Status, checks["system-files"].Detail));
            Assert.Equal((HealthStatus.Warning, "Real-time protection appears off."), (checks["windows-security"].Status, checks["windows-security"].Detail));
            Assert.Equal(HealthStatus.Good, checks["storage"].Status);
            Assert.Equal(HealthStatus.Warning, checks["startup"].Status);
            Assert.Equal((HealthStatus.Warning, "Charge remaining: 10%"), (checks["battery"].Status, checks["battery"].Detail));
        }
        finally
        {
            Environment.CurrentDirectory = folder;
        }
    }

    [Fact]
    public async Task SystemScansAndRepairsRunTheirWindowsTool()
    {
        var engine = new HealthEngine();

        // Each call returns what the started tool prints, which here is its own command line, so
        // the asserts pin the executable and arguments for each id.
        Assert.Equal("sfc.exe /verifyonly", await engine.RunSystemScanAsync("sfc"));
        Assert.Equal("chkdsk.exe C:", await engine.RunSystemScanAsync("chkdsk"));
        Assert.Equal("dism.exe /Online /Cleanup-Image /RestoreHealth", await engine.RunSystemRepairAsync("dism"));
        // Repair accepts only repair ids. A scan tool such as chkdsk is rejected with
        // ArgumentOutOfRangeException.
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => engine.RunSystemRepairAsync("chkdsk"));
    }

    [Fact]
    public void StartupDisplayNameCleansAutoLaunchAndRegeneratedKeys()
    {
        // AutoLaunch keys lose the marker and the tail after it, and the run-together words are
        // split at capitals.
        Assert.Equal("Microsoft Edge", Startup("MicrosoftEdgeAutoLaunch_0A1B2C", StartupImpact.Low).DisplayName);
        Assert.Equal("Google Chrome", Startup("GoogleChromeAutoLaunch_9F8E", StartupImpact.Low).DisplayName);
        // The long hex tail is dropped for OneDrive but kept for App below, so the cleanup depends
        // on more than the tail's shape. Short or non-hex tails are always kept.
        Assert.Equal("OneDrive", Startup("OneDrive_8e1f6a3b2c4d5e6f", StartupImpact.Low).DisplayName);
        Assert.Equal("Updater_v2", Startup("Updater_v2", StartupImpact.Low).DisplayName);
        Assert.Equal("Updater_NotAHexSuffix123", Startup("Updater_NotAHexSuffix123", StartupImpact.Low).DisplayName);
        Assert.Equal("App_8e1f6a3b2c4d5e6f", Startup("App_8e1f6a3b2c4d5e6f", StartupImpact.Low).DisplayName);
    }
}
