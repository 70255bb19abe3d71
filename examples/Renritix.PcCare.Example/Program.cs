using Renritix.PcCare.Core.Health;
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Logging;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Persistence;
using Renritix.PcCare.Core.Privacy;
using Renritix.PcCare.Core.Reporting;
using Renritix.PcCare.Core.Scanning;
using Renritix.PcCare.Core.Support;
using Renritix.PcCare.Core.Windows;

// Started again elevated by the job runner: run the job and leave.
if (ElevatedJobRunner.TryRunWorker(args)) return;

LogBootstrapper.Start();
CoreLoc.SetLanguage(new AppSettingsStore().Current.Language);

// A smart scan, as the app runs it: junk, privacy, the drive that holds the temp folder, then the health score.
JunkScanResult junk = await new JunkScanner().ScanAsync();
IReadOnlyList<PrivacyTarget> privacy = await new PrivacyScanner().ScanAsync();
var drive = new DriveInfo(Path.GetPathRoot(Path.GetTempPath())!);
var storage = new DriveOverview
{
    Root = drive.Name,
    TotalBytes = drive.TotalSize,
    UsedBytes = drive.TotalSize - drive.TotalFreeSpace,
    FreeBytes = drive.TotalFreeSpace,
};
HealthSnapshot health = new HealthEngine().Evaluate(junk, [], storage, privacy: privacy);

var result = new SmartScanResult { Health = health, Junk = junk, Storage = storage, Privacy = privacy };
new HistoryStore().AddScan(result);
string report = HealthReportWriter.WriteTxt(result, AppPaths.Reports);

Console.WriteLine($"Health score: {health.Score} / 100 — {health.Condition}");
foreach (HealthIssue issue in health.Issues)
{
    Console.WriteLine($"  [{issue.Severity}] {issue.Category}: {issue.Text}");
}
Console.WriteLine($"Report: {report}");
Serilog.Log.CloseAndFlush();
