/*
 * Renders a SmartScanResult as a plain-text or an HTML health report with the same sections: score
 * and condition, component scores, issues, and a few detail figures. Each Write method names the
 * file from CompletedAt, writes into the caller's folder and returns the path, with content coming
 * from the matching Build method. Nothing here catches exceptions, so write failures reach the
 * caller.
 */
using System.Net;
using System.Text;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Support;

namespace Renritix.PcCare.Core.Reporting;

/// <summary>
/// Human-readable health reports (scan results + the health score) for non-technical users.
/// </summary>
public static class HealthReportWriter
{
    public static string WriteTxt(SmartScanResult result, string folder)
    {
        // The timestamp goes down to seconds, so writing the same result twice overwrites the
        // earlier file. The text and HTML reports share a base name and differ only by extension.
        // The folder must already exist.
        var path = Path.Combine(folder, $"renritix-health-report-{result.CompletedAt:yyyyMMdd-HHmmss}.txt");
        // With no encoding argument, WriteAllText writes UTF-8 without a byte-order mark, so the
        // dash in the header is stored as UTF-8.
        File.WriteAllText(path, BuildTxt(result));
        return path;
    }

    public static string WriteHtml(SmartScanResult result, string folder)
    {
        var path = Path.Combine(folder, $"renritix-health-report-{result.CompletedAt:yyyyMMdd-HHmmss}.html");
        File.WriteAllText(path, BuildHtml(result));
        return path;
    }

    private static string BuildTxt(SmartScanResult r)
    {
        var sb = new StringBuilder();
        sb.AppendLine("RENRITIX PC CARE — PC Health Report");
        sb.AppendLine($"Generated: {r.CompletedAt:MMMM d, yyyy h:mm tt}");
        sb.AppendLine(new string('=', 48));
        sb.AppendLine();
        sb.AppendLine($"Health Score: {r.Health.Score} / 100 — {r.Health.Condition}");
        sb.AppendLine();
        sb.AppendLine("COMPONENT SCORES");
        // The -12 alignment pads each name to 12 characters so the labels line up; longer names
        // are not cut and push their label to the right.
        foreach (var c in r.Health.Components) sb.AppendLine($"  {c.Name,-12} {c.ScoreLabel}");
        sb.AppendLine();
        sb.AppendLine("ISSUES");
        // When the list is empty, this message is printed and the loop below adds nothing.
        if (r.Health.Issues.Count == 0) sb.AppendLine("  No issues found.");
        foreach (var i in r.Health.Issues) sb.AppendLine($"  [{i.Severity}] {i.Category}: {i.Text}");
        sb.AppendLine();
        sb.AppendLine("DETAILS");
        sb.AppendLine($"  Junk files:   {ByteFormatter.ToSize(r.Junk.TotalBytes)}");
        // Only startup entries that are enabled are counted.
        sb.AppendLine($"  Startup:      {r.Startup.Count(s => s.IsEnabled)} enabled item(s)");
        // The storage line is left out when Storage is null; the HTML version applies the same
        // rule.
        if (r.Storage is not null)
            sb.AppendLine($"  Storage:      {ByteFormatter.ToSize(r.Storage.UsedBytes)} used of {ByteFormatter.ToSize(r.Storage.TotalBytes)}");
        sb.AppendLine($"  Large files:  {r.LargeFiles.Count} found");
        // Only privacy entries classed Safe are counted as items to review.
        sb.AppendLine($"  Privacy:      {r.Privacy.Count(p => p.Safety == SafetyClass.Safe)} item(s) to review");
        return sb.ToString();
    }

    private static string BuildHtml(SmartScanResult r)
    {
        // The local escaper is applied to text fields; scores, counts and the Severity value are
        // inserted without it.
        string Esc(string s) => WebUtility.HtmlEncode(s);

        var sb = new StringBuilder();
        sb.AppendLine("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>RENRITIX PC CARE — Health Report</title>");
        // The stylesheet is kept on one line; the issue, warn and ok classes colour the severity
        // cells and the no-issues message.
        sb.AppendLine("<style>body{font-family:'Segoe UI',sans-serif;color:#1F1F1F;max-width:720px;margin:40px auto;padding:0 16px;}h1{color:#0078D4;font-size:22px}h2{font-size:15px;margin-top:28px;border-bottom:1px solid #E1E5EA;padding-bottom:6px}.score{font-size:44px;font-weight:600}.cond{color:#616161}table{border-collapse:collapse;width:100%}td,th{border:1px solid #E1E5EA;padding:6px 10px;text-align:left;font-size:13px}.issue{color:#D13438}.warn{color:#9c6a00}.ok{color:#107C10}</style></head><body>");
        sb.AppendLine("<h1>RENRITIX PC CARE — PC Health Report</h1>");
        sb.AppendLine($"<p class=\"cond\">Generated: {r.CompletedAt:MMMM d, yyyy h:mm tt}</p>");
        sb.AppendLine($"<p class=\"score\">{r.Health.Score} <span style=\"font-size:18px;color:#616161\">/ 100</span></p>");
        sb.AppendLine($"<p class=\"cond\">{Esc(r.Health.Condition)}</p>");

        sb.AppendLine("<h2>Component scores</h2><table><tr><th>Area</th><th>Score</th></tr>");
        foreach (var c in r.Health.Components)
            sb.AppendLine($"<tr><td>{Esc(c.Name)}</td><td>{Esc(c.ScoreLabel)}</td></tr>");
        sb.AppendLine("</table>");

        sb.AppendLine("<h2>Issues</h2>");
        if (r.Health.Issues.Count == 0)
        {
            sb.AppendLine("<p class=\"ok\">No issues found. Your PC is in good shape.</p>");
        }
        else
        {
            sb.AppendLine("<table><tr><th>Severity</th><th>Area</th><th>Detail</th></tr>");
            foreach (var i in r.Health.Issues)
            {
                // Only HealthStatus.Issue gets the red "issue" class; any other severity gets
                // amber "warn".
                var cls = i.Severity == HealthStatus.Issue ? "issue" : "warn";
                sb.AppendLine($"<tr><td class=\"{cls}\">{i.Severity}</td><td>{Esc(i.Category)}</td><td>{Esc(i.Text)}</td></tr>");
            }
            sb.AppendLine("</table>");
        }

        sb.AppendLine("<h2>Details</h2><table>");
        sb.AppendLine($"<tr><td>Junk files</td><td>{ByteFormatter.ToSize(r.Junk.TotalBytes)}</td></tr>");
        sb.AppendLine($"<tr><td>Startup</td><td>{r.Startup.Count(s => s.IsEnabled)} enabled item(s)</td></tr>");
        if (r.Storage is not null)
            sb.AppendLine($"<tr><td>Storage</td><td>{ByteFormatter.ToSize(r.Storage.UsedBytes)} used of {ByteFormatter.ToSize(r.Storage.TotalBytes)}</td></tr>");
        sb.AppendLine($"<tr><td>Large files</td><td>{r.LargeFiles.Count} found</td></tr>");
        // As in the text report, this counts only Safe privacy entries.
        sb.AppendLine($"<tr><td>Privacy</td><td>{r.Privacy.Count(p => p.Safety == SafetyClass.Safe)} item(s) to review</td></tr>");
        sb.AppendLine("</table>");

        sb.AppendLine("<p class=\"cond\" style=\"margin-top:32px\">RENRITIX PC CARE — report generated locally on this PC.</p>");
        sb.AppendLine("</body></html>");
        return sb.ToString();
    }
}
