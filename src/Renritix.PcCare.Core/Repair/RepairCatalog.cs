/*
 * Builds the fixed list of repair actions, each with a title, explanation and run-button label
 * looked up through CoreLoc.T. Every entry of Kind "job" carries a Payload naming the job to run,
 * the single "uri" entry carries a settings URI as its Payload, and the "services" entry has no
 * Payload. Every "job" entry sets NeedsAdmin, while the "services" and "uri" entries do not.
 */
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Models;

namespace Renritix.PcCare.Core.Repair;

/// <summary>
/// The static repair catalog. Windows ships the repair engines; we expose them with safe plain-English
/// explanations. <c>Kind</c> executed here: job (elevated runner),
/// services (live diagnosis), uri (Settings app).
/// </summary>
public static class RepairCatalog
{
    /// <summary>
    /// Because this is an expression-bodied property, each read builds a new list and calls
    /// CoreLoc.T again, so the text follows the language in effect at the time of the read. Id and
    /// Payload are separate values and several differ, for example "network-reset" runs
    /// "winsock-reset" and "components-check" runs "wmi-verify", so renaming one does not rename
    /// the other.
    /// </summary>
    public static IReadOnlyList<RepairAction> Actions =>
    [
        new() { Id = "sfc-verify", Title = CoreLoc.T("rp.sfcScan"), Explanation = CoreLoc.T("rp.sfcScanD"), RunLabel = CoreLoc.T("rp.scan"), NeedsAdmin = true, Kind = "job", Payload = "sfc-verify" },
        new() { Id = "sfc-repair", Title = CoreLoc.T("rp.sfcFix"), Explanation = CoreLoc.T("rp.sfcFixD"), RunLabel = CoreLoc.T("rp.repair"), NeedsAdmin = true, Kind = "job", Payload = "sfc-repair" },
        new() { Id = "dism-check", Title = CoreLoc.T("rp.dismCheck"), Explanation = CoreLoc.T("rp.dismCheckD"), RunLabel = CoreLoc.T("rp.check"), NeedsAdmin = true, Kind = "job", Payload = "dism-check" },
        new() { Id = "dism-scan", Title = CoreLoc.T("rp.dismScan"), Explanation = CoreLoc.T("rp.dismScanD"), RunLabel = CoreLoc.T("rp.scan"), NeedsAdmin = true, Kind = "job", Payload = "dism-scan" },
        new() { Id = "dism-repair", Title = CoreLoc.T("rp.dismFix"), Explanation = CoreLoc.T("rp.dismFixD"), RunLabel = CoreLoc.T("rp.repair"), NeedsAdmin = true, Kind = "job", Payload = "dism-repair" },
        new() { Id = "wu-services", Title = CoreLoc.T("rp.wu"), Explanation = CoreLoc.T("rp.wuD"), RunLabel = CoreLoc.T("rp.diagnose"), NeedsAdmin = true, Kind = "job", Payload = "wu-services-restart" },
        new() { Id = "network-reset", Title = CoreLoc.T("rp.net"), Explanation = CoreLoc.T("rp.netD"), RunLabel = CoreLoc.T("rp.reset"), NeedsAdmin = true, Kind = "job", Payload = "winsock-reset" },
        new() { Id = "dns-flush", Title = CoreLoc.T("rp.dns"), Explanation = CoreLoc.T("rp.dnsD"), RunLabel = CoreLoc.T("rp.clear"), NeedsAdmin = true, Kind = "job", Payload = "dns-flush" },
        new() { Id = "services-diag", Title = CoreLoc.T("rp.svc"), Explanation = CoreLoc.T("rp.svcD"), RunLabel = CoreLoc.T("rp.diagnose"), NeedsAdmin = false, Kind = "services" },
        new() { Id = "components-check", Title = CoreLoc.T("rp.wmi"), Explanation = CoreLoc.T("rp.wmiD"), RunLabel = CoreLoc.T("rp.check"), NeedsAdmin = true, Kind = "job", Payload = "wmi-verify" },
        new() { Id = "wu-troubleshooter", Title = CoreLoc.T("rp.trb"), Explanation = CoreLoc.T("rp.trbD"), RunLabel = CoreLoc.T("rp.open"), NeedsAdmin = false, Kind = "uri", Payload = "ms-settings:troubleshoot" },
    ];
}
