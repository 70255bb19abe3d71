/*
 * Asks Windows Update through COM late binding for updates that are neither installed nor hidden,
 * and sums them up in a WindowsUpdateStatus. CheckAsync only runs the blocking Check on the thread
 * pool. Any failure other than cancellation comes back as a status with Error set, not as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renritix.PcCare.Core.Models;
using Serilog;

namespace Renritix.PcCare.Core.Updates;

public sealed class WindowsUpdateService
{
    public Task<WindowsUpdateStatus> CheckAsync(CancellationToken cancellationToken = default)
    {
        return Task.Run(() => Check(cancellationToken), cancellationToken);
    }

    public WindowsUpdateStatus Check(CancellationToken cancellationToken = default)
    {
        try
        {
            var sessionType = Type.GetTypeFromProgID("Microsoft.Update.Session");
            // A null type means the ProgID is not registered, so no session object can be created.
            if (sessionType is null)
            {
                return new WindowsUpdateStatus { Error = "Windows Update API is not available on this PC." };
            }

            dynamic session = Activator.CreateInstance(sessionType)!;
            var searcher = session.CreateUpdateSearcher();
            cancellationToken.ThrowIfCancellationRequested();

            // The token is not passed to Search, so cancellation is only seen before and after
            // this call.
            var result = searcher.Search("IsInstalled=0 and IsHidden=0");
            cancellationToken.ThrowIfCancellationRequested();

            var titles = new List<string>();
            var drivers = 0;
            var optional = 0;
            var total = (int)result.Updates.Count;
            foreach (var update in result.Updates)
            {
                var title = (string)(update.Title ?? "Update");
                titles.Add(title);
                var type = (int)update.Type;
                // Type 2 goes only into drivers, so a browse-only driver is never also counted as
                // optional.
                if (type == 2)
                {
                    drivers++;
                }

                if ((bool)update.BrowseOnly && type != 2)
                {
                    optional++;
                }
            }

            // PendingTotal keeps the full count even though PendingTitles holds at most the first
            // eight.
            return new WindowsUpdateStatus
            {
                Checked = true,
                PendingTotal = total,
                PendingDrivers = drivers,
                PendingOptional = optional,
                LastChecked = DateTime.Now,
                PendingTitles = titles.Take(8).ToList()
            };
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown so the general catch below cannot turn it into an error
            // status.
            throw;
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "Windows Update search failed");
            return new WindowsUpdateStatus
            {
                Error = "Windows Update could not be reached. It may be disabled or busy. " + ex.Message
            };
        }
    }
}
