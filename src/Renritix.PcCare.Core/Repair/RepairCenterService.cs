/*
 * Reads the live state of a fixed watchlist of Windows services through ServiceController, turning
 * each into a ServiceDiagItem row, and passes maintenance job ids to ElevatedJobRunner with a
 * 45-minute limit. DiagnoseServices reads service state and changes nothing, and RunJobAsync
 * returns the runner's output text.
 */
using System.ServiceProcess;
using Renritix.PcCare.Core.Windows;

namespace Renritix.PcCare.Core.Repair;

/// <summary>One Windows service in the diagnosis list.</summary>
public sealed class ServiceDiagItem
{
    public required string Name { get; init; }
    public required string DisplayName { get; init; }
    /// <summary>
    /// Holds the ServiceControllerStatus name, such as "Stopped" or "StartPending", or the
    /// localized not-found text when the query failed.
    /// </summary>
    public required string Status { get; init; }
    /// <summary>
    /// True only when a service flagged critical in the watchlist is not running; a service whose
    /// query failed is never marked as a problem.
    /// </summary>
    public bool IsProblem { get; init; }
}

/// <summary>
/// Repair Center backend. Runs catalog actions, reads live service states, and exposes the
/// maintenance jobs the elevated helper implements.
/// </summary>
public sealed class RepairCenterService
{
    /// <summary>Service state read (non-admin) — "Windows Repair Diagnosis".</summary>
    public IReadOnlyList<ServiceDiagItem> DiagnoseServices()
    {
        (string Name, string Display, bool Critical)[] watchlist =
        [
            ("wuauserv", "Windows Update", false),
            ("bits", "Background Intelligent Transfer", false),
            ("cryptsvc", "Cryptographic Services", true),
            ("spooler", "Print Spooler", true),
            ("Audiosrv", "Windows Audio", true),
            ("Dhcp", "DHCP Client", true),
            ("Dnscache", "DNS Client", true),
            ("EventLog", "Windows Event Log", true),
            ("Winmgmt", "Windows Management Instrumentation", true),
            ("Schedule", "Task Scheduler", true),
        ];

        var list = new List<ServiceDiagItem>();
        foreach (var (name, display, critical) in watchlist)
        {
            try
            {
                // Constructing a ServiceController does not contact the service; reading Status
                // does, and a missing service name throws there, which sends it to the catch
                // below.
                using var sc = new ServiceController(name);
                // Any state other than Running counts as not running, including StartPending. For
                // example, a stopped "spooler" (critical) becomes a problem, but a stopped
                // "wuauserv" (not critical) does not.
                var running = sc.Status == ServiceControllerStatus.Running;
                list.Add(new ServiceDiagItem
                {
                    Name = name,
                    DisplayName = display,
                    Status = sc.Status.ToString(),
                    IsProblem = critical && !running,
                });
            }
            catch (Exception ex)
            {
                // The failure is logged only at Debug level and a row is still added, so a service
                // that is absent or unreadable appears in the list instead of vanishing from it.
                Serilog.Log.Debug(ex, "Service query failed for {Service}", name);
                list.Add(new ServiceDiagItem
                {
                    Name = name,
                    DisplayName = display,
                    Status = Localization.CoreLoc.T("svc.notFound"),
                    IsProblem = false,
                });
            }
        }
        return list;
    }

    /// <summary>Runs an elevated maintenance job by id; returns its output.</summary>
    public Task<string> RunJobAsync(string jobId, CancellationToken cancellationToken = default) =>
        ElevatedJobRunner.RunAsync(jobId, null, TimeSpan.FromMinutes(45), cancellationToken);
}
