/*
 * Turns scan results into a 1–100 health score, a list of actionable issues and per-category
 * sub-scores, and also runs read-only Windows probes and scan/repair jobs. Evaluate is the entry
 * point. It takes the supplied checks or gathers them through QuickChecks, subtracts capped
 * penalties from 100, then passes the same inputs and the three computed penalties to BuildIssues
 * and BuildComponents so the parts of the snapshot agree. Each probe catches its own failures and
 * returns a check with Unknown status, so one failing query does not stop the rest. The scan and
 * repair methods map a kind name to an executable and arguments, and then to a job key handed to
 * ElevatedJobRunner.
 */
using System.Globalization;
using System.IO;
using System.Management;
using Renritix.PcCare.Core.Localization;
using static Renritix.PcCare.Core.Localization.CoreLoc;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Support;

namespace Renritix.PcCare.Core.Health;

/// <summary>Computes an overall PC health score and diagnoses common Windows issues. Pure logic — no UI dependencies.</summary>
public sealed class HealthEngine
{
    /// <summary>Combines latest scan results into a single 1-100 score.</summary>
    public HealthSnapshot Evaluate(
        JunkScanResult? junk,
        IReadOnlyList<StartupEntry> startup,
        DriveOverview? storage,
        IReadOnlyList<SystemCheck>? extraChecks = null,
        IReadOnlyList<PrivacyTarget>? privacy = null,
        SecurityStatus? security = null)
    {
        // When extraChecks is supplied it replaces the quick checks entirely, so none of the WMI
        // or file probes run. ToList copies it, so later changes to the caller's list do not reach
        // the snapshot.
        IReadOnlyList<SystemCheck> checks = extraChecks?.ToList() ?? QuickChecks(storage, startup);
        int score = 100;
        // The penalty is 0.9 points per GiB of junk, truncated and capped at 30. For example, 10
        // GiB gives 9, 1.5 GiB gives 1, and anything from about 33.3 GiB up gives 30. Null junk
        // counts as zero bytes.
        int junkPenalty = (int)Math.Clamp(((junk?.TotalBytes ?? 0L) / (1024.0 * 1024 * 1024)) * 0.9, 0, 30);
        score -= junkPenalty;
        // Each enabled entry with High or Medium impact costs 4 points, capped at 15. Three
        // entries cost 12, and four or more cost 15 (16 clamped).
        int startupPenalty = Math.Clamp(startup.Count(s => s.IsEnabled && s.Impact is StartupImpact.High or StartupImpact.Medium) * 4, 0, 15);
        score -= startupPenalty;

        int fullnessPenalty = 0;
        // A missing drive or a zero total skips the fullness penalty, which also avoids dividing
        // by zero.
        if (storage != null && storage.TotalBytes > 0)
        {
            double usedFraction = storage.UsedBytes / (double)storage.TotalBytes;
            // The tiers are strict: 85% used costs 12, exactly 90% still costs 12, and 90.1% costs
            // 20.
            fullnessPenalty = usedFraction > 0.9 ? 20 : usedFraction > 0.8 ? 12 : usedFraction > 0.7 ? 6 : 0;
            score -= fullnessPenalty;
        }

        // These counts include the storage and startup quick checks. A nearly full drive is
        // therefore charged both the fullness penalty above and its check's status here.
        score -= checks.Count(c => c.Status == HealthStatus.Issue) * 8;
        score -= checks.Count(c => c.Status == HealthStatus.Warning) * 4;
        if (security != null)
        {
            // Security findings weigh more than system-check findings: 10 points per issue against
            // 8.
            score -= security.IssueCount * 10;
            score -= security.WarningCount * 4;
        }
        // Clamping comes after all subtractions, so the score never reaches 0. For example, 10 GiB
        // of junk, three heavy startup items and an 85% full drive give 100 − 9 − 12 − 12 = 67
        // before any check penalties.
        score = Math.Clamp(score, 1, 100);

        var issues = BuildIssues(junk, startup, storage, checks, privacy, security);
        // The penalties are passed in rather than recomputed, so the storage and startup
        // sub-scores stay consistent with the overall score.
        var components = BuildComponents(junk, startup, storage, checks, privacy, security, junkPenalty, startupPenalty, fullnessPenalty);
        // The condition bands are 85 and above, 70–84, 50–69 and below 50; the 67 from the example
        // above falls in the third band.
        string condition = score >= 85 ? T("cond.good") : score >= 70 ? T("cond.attention") : score >= 50 ? T("cond.poor") : T("cond.critical");
        return new HealthSnapshot { Score = score, Condition = condition, Checks = checks, Issues = issues, Components = components };
    }

    /// <summary>
    /// Builds one HealthIssue per finding, each tagged with the app section that can address it.
    /// The list follows the order of the steps below, with junk first and security items last.
    /// </summary>
    private static IReadOnlyList<HealthIssue> BuildIssues(
        JunkScanResult? junk,
        IReadOnlyList<StartupEntry> startup,
        DriveOverview? storage,
        IReadOnlyList<SystemCheck> checks,
        IReadOnlyList<PrivacyTarget>? privacy,
        SecurityStatus? security)
    {
        var issues = new List<HealthIssue>();

        // Junk of 512 MiB or less produces no issue. Above 5 GiB it is an Issue, otherwise a
        // Warning.
        if (junk != null && junk.TotalBytes > 512L * 1024 * 1024)
        {
            issues.Add(new HealthIssue
            {
                Category = T("cat.storage"),
                Severity = junk.TotalBytes > 5L * 1024 * 1024 * 1024 ? HealthStatus.Issue : HealthStatus.Warning,
                Text = F("iss.junk", ByteFormatter.ToSize(junk.TotalBytes)),
                Target = AppSection.Cleaner
            });
        }

        // Uses the same test as the startup penalty in Evaluate, so every penalized entry is also
        // reported.
        int highStartup = startup.Count(s => s.IsEnabled && s.Impact is StartupImpact.High or StartupImpact.Medium);
        if (highStartup > 0)
        {
            issues.Add(new HealthIssue
            {
                Category = T("cat.startup"),
                Severity = HealthStatus.Warning,
                Text = F("iss.startup", NumberText.F0(highStartup)),
                Target = AppSection.Startup
            });
        }

        if (storage != null && storage.TotalBytes > 0)
        {
            double usedFraction = storage.UsedBytes / (double)storage.TotalBytes;
            // The percentage shown is truncated, so 85.9% used appears as 85. Above 90% the
            // severity becomes Issue.
            if (usedFraction > 0.8)
            {
                issues.Add(new HealthIssue
                {
                    Category = T("cat.storage"),
                    Severity = usedFraction > 0.9 ? HealthStatus.Issue : HealthStatus.Warning,
                    Text = F("iss.driveFull", storage.Root, (int)(usedFraction * 100)),
                    Target = AppSection.Storage
                });
            }
        }

        // Good and Unknown checks are skipped. A storage or startup check with a bad status also
        // adds its own issue here, alongside the issues raised above from the raw data.
        foreach (SystemCheck check in checks.Where(c => c.Status is HealthStatus.Warning or HealthStatus.Issue))
        {
            // These ids must match the ones the probe methods set. Any other id, such as
            // "battery", goes to the System section.
            AppSection target = check.Id switch
            {
                "drivers" => AppSection.Drivers,
                "windows-update" => AppSection.WindowsUpdate,
                "disk-health" => AppSection.DiskHealth,
                "windows-security" => AppSection.Security,
                "system-files" => AppSection.RepairCenter,
                "startup" => AppSection.Startup,
                "storage" => AppSection.Storage,
                _ => AppSection.System
            };
            issues.Add(new HealthIssue { Category = check.Name, Severity = check.Status, Text = check.Detail, Target = target });
        }

        if (privacy != null)
        {
            // Only targets classed as Safe count toward the privacy issue.
            int safePrivacy = privacy.Count(p => p.Safety == SafetyClass.Safe);
            if (safePrivacy > 0)
            {
                issues.Add(new HealthIssue
                {
                    Category = T("cat.privacy"),
                    Severity = HealthStatus.Warning,
                    Text = F("iss.privacy", NumberText.F0(safePrivacy)),
                    Target = AppSection.Privacy
                });
            }
        }

        if (security != null)
        {
            // Each Warning or Issue item becomes its own issue and keeps the item's severity and
            // detail text.
            foreach (SecurityStatusItem item in security.Items.Where(i => i.Status is HealthStatus.Warning or HealthStatus.Issue))
            {
                issues.Add(new HealthIssue { Category = T("cat.security"), Severity = item.Status, Text = item.Detail, Target = AppSection.Security });
            }
        }

        return issues;
    }

    /// <summary>Per-category 0–100 sub-scores rolled up from the same findings that drive the overall score.</summary>
    private static IReadOnlyList<HealthComponent> BuildComponents(
        JunkScanResult? junk,
        IReadOnlyList<StartupEntry> startup,
        DriveOverview? storage,
        IReadOnlyList<SystemCheck> checks,
        IReadOnlyList<PrivacyTarget>? privacy,
        SecurityStatus? security,
        int junkPenalty,
        int startupPenalty,
        int fullnessPenalty)
    {
        // Null only when there is neither junk nor drive data. Otherwise it reuses the Evaluate
        // penalties, so 9 junk points and 12 fullness points give 79.
        int? storageScore = junk is not null || storage is not null
            ? Math.Clamp(100 - junkPenalty - fullnessPenalty, 1, 100)
            : null;

        // The startup penalty is tripled here. The maximum penalty of 15 gives a sub-score of 55,
        // and three heavy entries (12) give 64.
        int startupScore = Math.Clamp(100 - startupPenalty * 3, 1, 100);

        // Only these check ids feed the system sub-score; drivers, storage and startup have their
        // own components.
        var systemIds = new HashSet<string> { "windows-update", "system-files", "windows-security", "battery", "disk-health" };
        List<SystemCheck> systemChecks = checks.Where(c => systemIds.Contains(c.Id)).ToList();
        // Each Issue costs 15 and each Warning 7, so one Issue and two Warnings give 100 − 15 − 14
        // = 71. The score is null when none of these checks are present, as with a caller-supplied
        // list that lacks them.
        int? systemScore = systemChecks.Count == 0
            ? null
            : Math.Clamp(100 - systemChecks.Count(c => c.Status == HealthStatus.Issue) * 15 - systemChecks.Count(c => c.Status == HealthStatus.Warning) * 7, 1, 100);

        // Costs ten points per Safe privacy target, with the penalty capped at 70. Eight targets
        // give 30, and the sub-score never drops below 30.
        int? privacyScore = privacy is null ? null : Math.Clamp(100 - Math.Clamp(privacy.Count(p => p.Safety == SafetyClass.Safe) * 10, 0, 70), 1, 100);

        int? driversScore;
        try
        {
            // Queries the driver scanner again, separately from DriverCheck and from any supplied
            // checks. If it throws, the drivers component is null and the rest of the evaluation
            // still completes.
            IReadOnlyList<string> bad = Drivers.DriverScanner.ProblemNames();
            // Costs 20 points per problem driver: three give 40, and five or more reach the floor
            // of 1.
            driversScore = Math.Clamp(100 - bad.Count * 20, 1, 100);
        }
        catch { driversScore = null; }

        // For example, two issues and one warning give 100 − 50 − 10 = 40.
        int? securityScore = security is null ? null : Math.Clamp(100 - security.IssueCount * 25 - security.WarningCount * 10, 1, 100);

        // Six components in a fixed order; a null Score means there is no data for that category.
        return new[]
        {
            new HealthComponent { Id = "storage", Name = T("cat.storage"), Score = storageScore },
            new HealthComponent { Id = "startup", Name = T("cat.startup"), Score = startupScore },
            new HealthComponent { Id = "system", Name = T("cat.system"), Score = systemScore },
            new HealthComponent { Id = "privacy", Name = T("cat.privacy"), Score = privacyScore },
            new HealthComponent { Id = "drivers", Name = T("cat.drivers"), Score = driversScore },
            new HealthComponent { Id = "security", Name = T("cat.security"), Score = securityScore },
        };
    }

    /// <summary>Runs lightweight checks that don't require admin rights.</summary>
    public IReadOnlyList<SystemCheck> QuickChecks(DriveOverview? storage, IReadOnlyList<StartupEntry> startup)
    {
        // The probes run one after another on the calling thread, and their order here is the
        // order of the checks in the snapshot.
        return new[]
        {
            WindowsUpdateCheck(),
            DriverCheck(),
            DiskHealthCheck(),
            SystemFilesCheck(),
            SecurityCheck(),
            StorageCheck(storage),
            StartupCheck(startup),
            BatteryCheck(),
        };
    }

    /// <summary>Run a built-in Windows check (read-only is fine; SFC/DISM-heavy scans need admin).</summary>
    public async Task<string> RunSystemScanAsync(string kind, CancellationToken cancellationToken = default)
    {
        (string exe, string args) = kind switch
        {
            "sfc" => ("sfc.exe", "/verifyonly"),
            "dism" => ("dism.exe", "/Online /Cleanup-Image /ScanHealth"),
            "chkdsk" => ("chkdsk.exe", "C:"),
            _ => throw new ArgumentOutOfRangeException(nameof(kind), kind, null)
        };
        // An unrecognized kind throws ArgumentOutOfRangeException from the switch above before
        // anything is started.
        return await RunElevatedCaptureAsync(exe, args, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>Run a safe Windows repair (admin required).</summary>
    public async Task<string> RunSystemRepairAsync(string kind, CancellationToken cancellationToken = default)
    {
        (string exe, string args) = kind switch
        {
            "sfc" => ("sfc.exe", "/scannow"),
            "dism" => ("dism.exe", "/Online /Cleanup-Image /RestoreHealth"),
            _ => throw new ArgumentOutOfRangeException(nameof(kind), kind, null)
        };
        // Only sfc and dism have repair variants, so passing "chkdsk" here throws.
        return await RunElevatedCaptureAsync(exe, args, cancellationToken).ConfigureAwait(false);
    }

    private static SystemCheck WindowsUpdateCheck()
    {
        try
        {
            // Win32_QuickFixEngineering lists installed hotfixes, and its InstalledOn value is
            // read as text.
            using var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_QuickFixEngineering");
            using var results = searcher.Get();
            string? latestHotfix = results.Cast<ManagementObject>()
                .Select(o =>
                {
                    string? installed = o["InstalledOn"]?.ToString();
                    // A failed parse leaves dt at DateTime.MinValue, so hotfixes with unparseable
                    // dates sort last. Any hotfix with a parseable date wins over them.
                    DateTime.TryParse(installed, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt);
                    return (Installed: installed, When: dt);
                })
                .Where(x => !string.IsNullOrWhiteSpace(x.Installed))
                .OrderByDescending(x => x.When)
                .Select(x => x.Installed)
                .FirstOrDefault();

            // Status is Good whenever the query succeeds, even when no hotfix has an install date.
            // The raw InstalledOn string of the newest entry is shown, not the parsed date.
            return new SystemCheck
            {
                Id = "windows-update",
                Name = T("cat.wu"),
                Status = HealthStatus.Good,
                Detail = string.IsNullOrWhiteSpace(latestHotfix)
                    ? T("chk.wuOk")
                    : F("chk.wuLast", latestHotfix),
                CanRepair = false
            };
        }
        catch (Exception ex)
        {
            Serilog.Log.Debug(ex, "Windows Update check failed");
            return new SystemCheck
            {
                Id = "windows-update",
                Name = T("cat.wu"),
                Status = HealthStatus.Unknown,
                Detail = T("chk.wuFail"),
                CanRepair = false
            };
        }
    }

    private static SystemCheck DriverCheck()
    {
        try
        {
            // Any reported problem driver makes the check an Issue, however many there are.
            IReadOnlyList<string> bad = Drivers.DriverScanner.ProblemNames();
            return new SystemCheck
            {
                Id = "drivers",
                Name = T("cat.drivers"),
                Status = bad.Count == 0 ? HealthStatus.Good : HealthStatus.Issue,
                Detail = bad.Count == 0
                    ? T("chk.drvOk")
                    : F("chk.drvBad", NumberText.F0(bad.Count)),
                RecommendedAction = bad.Count == 0 ? null : T("chk.drvAct"),
                CanRepair = false
            };
        }
        catch (Exception ex)
        {
            Serilog.Log.Debug(ex, "Driver health check failed");
            return Unknown("drivers", "cat.drivers");
        }
    }

    private static SystemCheck DiskHealthCheck()
    {
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT Status, DeviceID FROM Win32_DiskDrive");
            using var disks = searcher.Get();
            // The first disk whose status is not "OK" ends the loop and is reported with its
            // device id. A missing status reads as "Unknown" and so also counts as an Issue. If
            // there are no disks at all, the result is Good.
            foreach (ManagementObject disk in disks)
            {
                string status = disk["Status"]?.ToString() ?? "Unknown";
                if (!status.Equals("OK", StringComparison.OrdinalIgnoreCase))
                {
                    return new SystemCheck
                    {
                        Id = "disk-health",
                        Name = T("cat.disk"),
                        Status = HealthStatus.Issue,
                        Detail = $"{disk["DeviceID"]}: {status}",
                        RecommendedAction = T("chk.diskAct"),
                        CanRepair = false
                    };
                }
            }
            return new SystemCheck { Id = "disk-health", Name = T("cat.disk"), Status = HealthStatus.Good, Detail = T("chk.diskOk"), CanRepair = false };
        }
        catch (Exception ex)
        {
            Serilog.Log.Debug(ex, "Disk health check failed");
            return Unknown("disk-health", "cat.disk");
        }
    }

    private static SystemCheck SystemFilesCheck()
    {
        string cbsLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Logs", "CBS", "CBS.log");
        // Without a CBS log there is no earlier SFC result to read, so the status is Unknown and
        // the check suggests running a scan.
        if (!File.Exists(cbsLog))
        {
            return new SystemCheck { Id = "system-files", Name = T("cat.sysfiles"), Status = HealthStatus.Unknown, Detail = T("chk.sfcNone"), RecommendedAction = T("chk.sfcRun"), CanRepair = false };
        }

        try
        {
            // Parse only the tail of CBS.log — keeping multi-hundred-MB logs in memory is heavy.
            string tail = ReadTail(cbsLog, 80);
            // The corruption phrase is tested first, so if the tail holds both results, Issue
            // wins. Only this outcome is marked as repairable.
            if (tail.Contains("found corrupt files", StringComparison.OrdinalIgnoreCase))
            {
                return new SystemCheck
                {
                    Id = "system-files",
                    Name = T("cat.sysfiles"),
                    Status = HealthStatus.Issue,
                    Detail = T("chk.sfcCorrupt"),
                    RecommendedAction = T("chk.sfcRepair"),
                    CanRepair = true
                };
            }
            if (tail.Contains("did not find any integrity violations", StringComparison.OrdinalIgnoreCase))
            {
                return new SystemCheck { Id = "system-files", Name = T("cat.sysfiles"), Status = HealthStatus.Good, Detail = T("chk.sfcGood"), CanRepair = false };
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Debug(ex, "CBS log parse failed");
        }

        // Reached when neither phrase appears in the last 80 lines or when reading the log failed.
        return new SystemCheck { Id = "system-files", Name = T("cat.sysfiles"), Status = HealthStatus.Unknown, Detail = T("chk.sfcHint"), RecommendedAction = T("chk.sfcRun"), CanRepair = false };
    }

    private static SystemCheck SecurityCheck()
    {
        try
        {
            // Defender status is queried from its own WMI namespace. If the query throws, the
            // check falls back to Unknown.
            using var searcher = new ManagementObjectSearcher(@"root\Microsoft\Windows\Defender", "SELECT * FROM MSFT_MpComputerStatus");
            foreach (ManagementObject obj in searcher.Get())
            {
                object? rt = obj["RealTimeProtectionEnabled"];
                // The property is accepted as a boolean, the integer 1 or the string "True". Any
                // other value, including null, counts as disabled and gives a Warning.
                bool enabled = rt is true || rt is 1 || rt as string == "True";
                // Only the first returned object is inspected.
                return new SystemCheck
                {
                    Id = "windows-security",
                    Name = T("cat.winsec"),
                    Status = enabled ? HealthStatus.Good : HealthStatus.Warning,
                    Detail = enabled ? T("chk.rtpOn") : T("chk.rtpOff"),
                    CanRepair = false
                };
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Debug(ex, "Defender status check failed");
        }

        // Reached when the query returns no objects or throws.
        return Unknown("windows-security", "cat.winsec");
    }

    private static SystemCheck StorageCheck(DriveOverview? storage)
    {
        if (storage is null)
        {
            // When no drive data is passed, the drive holding the system directory is read
            // directly, with "C:\" as the fallback root.
            var sysDrive = new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory) ?? "C:\\");
            storage = new DriveOverview
            {
                Root = sysDrive.Name,
                TotalBytes = sysDrive.TotalSize,
                UsedBytes = sysDrive.TotalSize - sysDrive.TotalFreeSpace,
                FreeBytes = sysDrive.TotalFreeSpace
            };
        }

        // A zero total counts as 0% used and reports Good. The 80% and 90% thresholds match those
        // in Evaluate.
        double used = storage.TotalBytes == 0 ? 0 : storage.UsedBytes / (double)storage.TotalBytes;
        HealthStatus status = used > 0.9 ? HealthStatus.Issue : used > 0.8 ? HealthStatus.Warning : HealthStatus.Good;
        return new SystemCheck
        {
            Id = "storage",
            Name = T("cat.storage"),
            Status = status,
            Detail = F("chk.freeOf", ByteFormatter.ToSize(storage.FreeBytes), ByteFormatter.ToSize(storage.TotalBytes)),
            RecommendedAction = status == HealthStatus.Good ? null : T("chk.storageAct"),
            CanRepair = false
        };
    }

    private static SystemCheck StartupCheck(IReadOnlyList<StartupEntry> startup)
    {
        int total = startup.Count(s => s.IsEnabled);
        int high = startup.Count(s => s.IsEnabled && s.Impact == StartupImpact.High);
        // Unlike the startup penalty, Medium entries do not count here. A Warning needs an enabled
        // High entry or more than eight enabled entries, so nine Low entries still warn.
        HealthStatus status = high > 0 || total > 8 ? HealthStatus.Warning : HealthStatus.Good;
        return new SystemCheck
        {
            Id = "startup",
            Name = T("cat.startup"),
            Status = status,
            Detail = F("chk.startup", total, high),
            RecommendedAction = status == HealthStatus.Good ? null : T("chk.startupAct"),
            CanRepair = false
        };
    }

    private static SystemCheck BatteryCheck()
    {
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT EstimatedChargeRemaining FROM Win32_Battery");
            using var results = searcher.Get();
            // No battery instance means a desktop, which is reported as Good rather than Unknown.
            if (results.Count == 0)
            {
                return new SystemCheck { Id = "battery", Name = T("cat.battery"), Status = HealthStatus.Good, Detail = T("chk.desktop"), CanRepair = false };
            }

            // Only the first battery is read, and a null charge is taken as 100.
            int charge = results.Cast<ManagementObject>()
                .Select(o => Convert.ToInt32(o["EstimatedChargeRemaining"] ?? 100))
                .First();
            return new SystemCheck
            {
                Id = "battery",
                Name = T("cat.battery"),
                Status = charge < 15 ? HealthStatus.Warning : HealthStatus.Good,
                Detail = F("chk.charge", charge),
                CanRepair = false
            };
        }
        catch
        {
            // Any failure, including a charge value that cannot be converted, gives Unknown.
            return Unknown("battery", "cat.battery");
        }
    }

    /// <summary>
    /// Shared fallback for probes whose query failed. It keeps the check's id and name so the check
    /// still appears in the list with Unknown status.
    /// </summary>
    private static SystemCheck Unknown(string id, string nameKey) =>
        new() { Id = id, Name = T(nameKey), Status = HealthStatus.Unknown, Detail = T("chk.unavailable"), CanRepair = false };

    private static string ReadTail(string path, int lines)
    {
        // FileShare.ReadWrite lets the log be opened while another process still has it open for
        // writing.
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = new StreamReader(stream);
        // The queue holds at most `lines` entries, and each new line past the limit removes the
        // oldest. Memory stays bounded while the whole file is read once from start to end.
        var q = new Queue<string>(lines);
        while (true)
        {
            string? line = reader.ReadLine();
            if (line is null) break;
            if (q.Count == lines) q.Dequeue();
            q.Enqueue(line);
        }
        return string.Join(Environment.NewLine, q);
    }

    private static Task<string> RunElevatedCaptureAsync(string fileName, string arguments, CancellationToken cancellationToken)
    {
        // Only these exact executable and argument pairs map to a job key, so the strings in the
        // two public methods must match them character for character.
        string jobKey = (fileName, arguments) switch
        {
            ("sfc.exe", "/verifyonly") => "sfc-verify",
            ("sfc.exe", "/scannow") => "sfc-repair",
            ("dism.exe", "/Online /Cleanup-Image /ScanHealth") => "dism-scan",
            ("dism.exe", "/Online /Cleanup-Image /RestoreHealth") => "dism-repair",
            ("chkdsk.exe", "C:") => "chkdsk",
            _ => ""
        };

        if (!string.IsNullOrEmpty(jobKey))
        {
            // The job key, a 45-minute timeout and the caller's cancellation token are handed to
            // the runner, whose task supplies the returned text.
            return Windows.ElevatedJobRunner.RunAsync(jobKey, null, TimeSpan.FromMinutes(45), cancellationToken);
        }

        // Any unmapped pair returns text without starting a process.
        return Task.FromResult(T("chk.unknownTool"));
    }
}
