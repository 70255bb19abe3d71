using System.Runtime.InteropServices;
using Renritix.PcCare.Core.Windows;
using Serilog;

namespace Renritix.PcCare.Core.Drivers;

/// <summary>
/// Microsoft driver catalog via Windows Update COM.
/// </summary>
public static class WindowsUpdateDrivers
{
    /// <summary>
    /// The COM calls block, so they run on the thread pool. The token is checked only before the
    /// search and between updates, not during the COM search itself.
    /// </summary>
    public static async Task<IReadOnlyList<DriverUpdateOffer>> SearchAsync(CancellationToken cancellationToken = default)
        => await Task.Run(() => Search(cancellationToken), cancellationToken).ConfigureAwait(false);

    public static async Task<string> InstallAsync(
        IReadOnlyList<DriverUpdateOffer> offers,
        CancellationToken cancellationToken = default)
    {
        // An empty selection returns at once without starting the elevated job.
        if (offers.Count == 0)
        {
            return "No driver updates were selected.";
        }

        var payload = string.Join('\n', offers.Select(o => o.UpdateId));
        // Installing runs as the "driver-install" elevated job with a 45-minute limit. The
        // newline-joined ids must be in the form InstallIdentities splits.
        return await ElevatedJobRunner.RunAsync(
                "driver-install",
                payload,
                TimeSpan.FromMinutes(45),
                cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>Admin worker entry: install Microsoft Catalog driver updates by Windows Update id.</summary>
    public static string InstallIdentities(string payload)
    {
        // Blank lines and surrounding whitespace are dropped, duplicates collapse, and matching
        // ignores case. A null payload counts as empty.
        var ids = new HashSet<string>(
            (payload ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries),
            StringComparer.OrdinalIgnoreCase);
        if (ids.Count == 0)
        {
            return "No update ids were provided.";
        }

        // Declared outside the try so that finally can release it on every return path.
        dynamic? session = null;
        try
        {
            var sessionType = Type.GetTypeFromProgID("Microsoft.Update.Session");
            if (sessionType is null)
            {
                return "Windows Update is not available on this PC.";
            }

            session = Activator.CreateInstance(sessionType);
            dynamic searcher = session!.CreateUpdateSearcher();
            // A fresh search runs so that only updates still offered right now are installed.
            // Requested ids with no match are skipped silently.
            var searchResult = searcher.Search("IsInstalled=0 and Type='Driver'");
            dynamic found = searchResult.Updates;
            var count = (int)found.Count;
            dynamic selected = Activator.CreateInstance(Type.GetTypeFromProgID("Microsoft.Update.UpdateColl")!)!;
            var names = new List<string>();
            for (var i = 0; i < count; i++)
            {
                var update = found.Item(i);
                var id = (string)update.Identity.UpdateID;
                if (!ids.Contains(id))
                {
                    continue;
                }

                // A failed EULA acceptance is ignored. The update is still added, and the install
                // result carries any failure.
                try
                {
                    update.AcceptEula();
                }
                catch
                {
                }

                selected.Add(update);
                var title = (string)update.Title;
                names.Add(title);
            }

            // None of the requested ids are among the current offers.
            if (names.Count == 0)
            {
                return "Those driver updates are no longer offered by Windows Update.";
            }

            dynamic downloader = session.CreateUpdateDownloader();
            downloader.Updates = selected;
            var download = downloader.Download();
            var downloadCode = (int)download.ResultCode;
            // Only result codes 4 and 5 stop here; any other download result goes on to install.
            if (downloadCode is 4 or 5)
            {
                return "Windows Update could not download the driver packages.";
            }

            dynamic installer = session.CreateUpdateInstaller();
            installer.Updates = selected;
            var install = installer.Install();
            var code = (int)install.ResultCode;
            // Only codes 2 and 3 produce the text listing titles. Every other code is reported as
            // a number.
            return code is 2 or 3
                ? "Installed " + string.Join("; ", names) + ". Restart if Windows asks."
                : "Windows Update finished with result code " + code + ".";
        }
        catch (COMException exception)
        {
            Log.Warning(exception, "Driver install COM failed");
            return "Windows Update could not install drivers: " + exception.Message;
        }
        catch (Exception exception)
        {
            Log.Warning(exception, "Driver install failed");
            return exception.Message;
        }
        finally
        {
            // Only the session is released here. The searcher, the collection and the update
            // objects are left to the runtime.
            if (session is not null && Marshal.IsComObject(session))
            {
                Marshal.ReleaseComObject(session);
            }
        }
    }

    private static IReadOnlyList<DriverUpdateOffer> Search(CancellationToken cancellationToken)
    {
        dynamic? session = null;
        try
        {
            cancellationToken.ThrowIfCancellationRequested();
            var sessionType = Type.GetTypeFromProgID("Microsoft.Update.Session");
            if (sessionType is null)
            {
                return [];
            }

            session = Activator.CreateInstance(sessionType);
            dynamic searcher = session!.CreateUpdateSearcher();
            var searchResult = searcher.Search("IsInstalled=0 and Type='Driver'");
            dynamic updates = searchResult.Updates;
            var count = (int)updates.Count;
            var offers = new List<DriverUpdateOffer>();
            // At most 20 offers are returned.
            for (var i = 0; i < count && offers.Count < 20; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                dynamic update = updates.Item(i);
                var title = (string)update.Title;
                var id = (string)update.Identity.UpdateID;
                // Entries without a title or id are skipped and do not count toward the 20.
                if (string.IsNullOrWhiteSpace(title) || string.IsNullOrWhiteSpace(id))
                {
                    continue;
                }

                offers.Add(new DriverUpdateOffer
                {
                    Title = title,
                    UpdateId = id
                });
            }

            return offers;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception exception)
        {
            Log.Warning(exception, "Windows Update driver search failed");
            // An empty list means either no drivers or a failed search; only the log tells them
            // apart.
            return [];
        }
        finally
        {
            if (session is not null && Marshal.IsComObject(session))
            {
                Marshal.ReleaseComObject(session);
            }
        }
    }
}
