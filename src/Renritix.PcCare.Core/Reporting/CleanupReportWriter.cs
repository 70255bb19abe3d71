/*
 * Turns a CleanupReport and its cleaned items into a self-contained HTML page saved under
 * AppPaths.Reports, named after the run id. Write wraps the whole file step and turns any failure
 * into a logged warning and a null result. BuildHtml first builds the table rows and the optional
 * notes block, then inserts them into a raw interpolated page template. E HTML-escapes the text
 * taken from the report and its items.
 */
using System.Net;
using System.Text;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Support;

namespace Renritix.PcCare.Core.Reporting;

/// <summary>Writes a human-readable HTML report after each cleanup run.</summary>
public static class CleanupReportWriter
{
    /// <summary>
    /// Returns the full path of the written file, or null if creating the folder, building the page
    /// or writing throws, so callers must handle null. A second run with the same RunId overwrites
    /// the earlier file.
    /// </summary>
    public static string? Write(CleanupReport report, IReadOnlyList<CleanableItem> items)
    {
        try
        {
            // The folders must exist first, because File.WriteAllText does not create missing
            // directories.
            AppPaths.EnsureCreated();
            // RunId goes into the file name as is; for example, RunId "42" gives
            // "cleanup-42.html".
            var path = Path.Combine(AppPaths.Reports, $"cleanup-{report.RunId}.html");
            // Encoding.UTF8 writes a byte-order mark ahead of the page, which matches the utf-8
            // meta charset in the head.
            File.WriteAllText(path, BuildHtml(report, items), Encoding.UTF8);
            return path;
        }
        catch (Exception ex)
        {
            Serilog.Log.Warning(ex, "Could not write cleanup report");
            return null;
        }
    }

    private static string BuildHtml(CleanupReport report, IReadOnlyList<CleanableItem> items)
    {
        var rows = new StringBuilder();
        foreach (var item in items)
        {
            // DoNotTouch is red and Caution is amber; every other value, including any safety
            // class added later, falls through to the green SAFE label.
            var (color, tag) = item.Safety switch
            {
                SafetyClass.DoNotTouch => ("#D13438", "DO NOT TOUCH"),
                SafetyClass.Caution => ("#9C6A00", "CAUTION"),
                _ => ("#107C10", "SAFE"),
            };
            // Name and path go through E, while the size text, colour and tag come from
            // ByteFormatter and the fixed switch above and are inserted directly.
            rows.Append("<tr>")
                .Append($"<td>{E(item.DisplayName)}</td>")
                .Append($"<td class=\"path\">{E(item.Path)}</td>")
                .Append($"<td class=\"num\">{ByteFormatter.ToSize(item.SizeBytes)}</td>")
                .Append($"<td><span class=\"pill\" style=\"color:{color};border-color:{color}\">{tag}</span></td>")
                .Append("</tr>");
        }

        // When both lists are empty the whole Notes heading is left out; otherwise notes come
        // first and errors follow in the same list, marked with the red "err" class.
        var notes = report.Notes.Count == 0 && report.Errors.Count == 0 ? "" :
            "<h2>Notes</h2><ul>" +
            string.Join("", report.Notes.Select(n => $"<li>{E(n)}</li>")) +
            string.Join("", report.Errors.Select(n => $"<li class=\"err\">{E(n)}</li>")) +
            "</ul>";

        // In this $$ raw string, single braces are literal CSS and only double braces are
        // interpolation holes. rows and notes are already-escaped HTML, so they are inserted raw.
        // StartedAt shows the full date and time, but FinishedAt shows only the time. The
        // restore-point segment is empty when no name is set, and Undo reads "No" when
        // QuarantinePath is null.
        return $$"""
            <!DOCTYPE html>
            <html lang="en">
            <head>
            <meta charset="utf-8" />
            <title>RENRITIX PC CARE — Cleanup report {{report.RunId}}</title>
            <style>
              body { font-family: 'Segoe UI', sans-serif; background: #F7F9FC; color: #1F1F1F; margin: 0; padding: 40px; }
              .sheet { max-width: 860px; margin: 0 auto; background: #FFFFFF; border: 1px solid #E5E7EB; border-radius: 10px; padding: 32px; }
              .brand { display: flex; align-items: baseline; gap: 10px; border-bottom: 3px solid #0078D4; padding-bottom: 14px; }
              .brand h1 { font-size: 20px; margin: 0; }
              .brand span { color: #0078D4; font-weight: 600; font-size: 13px; letter-spacing: 1px; }
              .meta { color: #616161; font-size: 13px; margin: 12px 0 24px; }
              .stats { display: flex; gap: 14px; margin-bottom: 26px; }
              .stat { flex: 1; border: 1px solid #E5E7EB; border-radius: 8px; padding: 14px; }
              .stat b { display: block; font-size: 22px; margin-top: 4px; }
              .stat span { color: #616161; font-size: 12px; }
              .freed b { color: #0078D4; }
              table { width: 100%; border-collapse: collapse; font-size: 13px; }
              th { text-align: left; color: #616161; font-weight: 600; padding: 8px 6px; border-bottom: 2px solid #E5E7EB; }
              td { padding: 8px 6px; border-bottom: 1px solid #E5E7EB; vertical-align: top; }
              td.path { color: #616161; word-break: break-all; }
              td.num { text-align: right; white-space: nowrap; }
              .pill { border: 1px solid; border-radius: 6px; padding: 1px 8px; font-size: 11px; font-weight: 600; }
              h2 { font-size: 15px; margin: 26px 0 10px; }
              ul { margin: 0; padding-left: 20px; font-size: 13px; color: #616161; }
              .err { color: #D13438; }
              .foot { margin-top: 28px; color: #616161; font-size: 12px; border-top: 1px solid #E5E7EB; padding-top: 12px; }
            </style>
            </head>
            <body>
              <div class="sheet">
                <div class="brand"><h1>RENRITIX</h1><span>PC CARE — CLEANUP REPORT</span></div>
                <div class="meta">
                  Run {{E(report.RunId)}} · Started {{report.StartedAt:MMMM d, yyyy h:mm tt}} · Finished {{report.FinishedAt:h:mm:ss tt}}
                  {{(report.RestorePointName is null ? "" : " · Restore point: " + E(report.RestorePointName))}}
                </div>
                <div class="stats">
                  <div class="stat freed"><span>Space freed</span><b>{{ByteFormatter.ToSize(report.BytesFreed)}}</b></div>
                  <div class="stat"><span>Items cleaned</span><b>{{report.ItemsCleaned}} / {{report.ItemsAttempted}}</b></div>
                  <div class="stat"><span>Skipped</span><b>{{report.ItemsSkipped}}</b></div>
                  <div class="stat"><span>Undo</span><b>{{(report.QuarantinePath is null ? "No" : "Quarantine")}}</b></div>
                </div>
                <h2>Cleaned items</h2>
                <table>
                  <thead><tr><th>Item</th><th>Location</th><th style="text-align:right">Size</th><th>Safety</th></tr></thead>
                  <tbody>{{rows}}</tbody>
                </table>
                {{notes}}
                <div class="foot">Generated by RENRITIX PC CARE — Clean. Diagnose. Optimize. Files in quarantine can be restored from Settings → Cleanup history.</div>
              </div>
            </body>
            </html>
            """;
    }

    /// <summary>
    /// Null becomes an empty string, so missing values render as blank text instead of failing, and
    /// characters such as &lt; and &amp; are encoded.
    /// </summary>
    internal static string E(string? value) => WebUtility.HtmlEncode(value ?? "");
}
