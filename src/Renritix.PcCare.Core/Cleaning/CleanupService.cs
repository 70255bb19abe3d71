/*
 * Runs a guarded cleanup over the items of a request and returns a report of the run. CleanAsync
 * pushes the work onto the thread pool. Clean first attempts a restore point and, when quarantine
 * is requested, creates a run folder whose manifest records each moved item. Each item is then
 * re-checked against the classifier and the privilege level before it is moved or deleted. The
 * bytes freed are worked out by measuring what remains at the path afterwards, through
 * RemainingBytes. TryDeleteContents and TryRemoveFile do best-effort removal of files, skipping
 * blocked paths and the application's own folder.
 */
using Renritix.PcCare.Core.Classification;
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Safety;
using Renritix.PcCare.Core.Support;
using Renritix.PcCare.Core.Windows;
using Serilog;

namespace Renritix.PcCare.Core.Cleaning;

/// <summary>
/// Guarded deletion engine: classification is re-checked at execution time,
/// protected locations are never touched, a restore point is attempted first, items can
/// be moved to a quarantine folder, and a per-run manifest makes the cleanup auditable
/// and restorable.
/// </summary>
public sealed class CleanupService
{
    /// <summary>
    /// Creates the per-run quarantine folder, moves items into it and writes the run manifest.
    /// </summary>
    private readonly QuarantineService _quarantine;
    private readonly RestorePointService _restorePoints;

    /// <summary>
    /// Both services are injected so that every run uses the same quarantine and restore-point
    /// providers.
    /// </summary>
    public CleanupService(QuarantineService quarantine, RestorePointService restorePoints)
    {
        _quarantine = quarantine;
        _restorePoints = restorePoints;
    }

    public async Task<CleanupReport> CleanAsync(CleanupRequest request, IProgress<string>? progress = null, CancellationToken cancellationToken = default)
    {
        // The token is passed to Task.Run and also checked inside Clean, so cancellation can occur
        // before the work starts or between items.
        return await Task.Run(() => Clean(request, progress, cancellationToken), cancellationToken).ConfigureAwait(false);
    }

    private CleanupReport Clean(CleanupRequest request, IProgress<string>? progress, CancellationToken cancellationToken)
    {
        var started = DateTimeOffset.Now;
        // The run id is a local timestamp to the second, then a hyphen, then the first six hex
        // characters of a new GUID, so runs started in the same second still get different ids.
        var runId = DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Guid.NewGuid().ToString("N")[..6];
        var errors = new List<string>();
        var notes = new List<string>();
        int cleaned = 0, skipped = 0;
        long freed = 0;

        string? restoreName = null;
        if (request.CreateRestorePoint)
        {
            progress?.Report(CoreLoc.T("cln.restorePoint"));
            restoreName = _restorePoints.TryCreate("RENRITIX PC CARE cleanup " + runId);
            // A null name means no restore point was made; the note then tells whether a lack of
            // admin rights could be the reason.
            if (restoreName is null)
            {
                notes.Add(PrivilegeStatus.IsAdministrator ? CoreLoc.T("cln.restoreOff") : CoreLoc.T("cln.restoreNoAdmin"));
            }
        }

        // A null folder turns off the quarantine path, so items are deleted in place and no
        // manifest is written.
        string? quarantine = request.QuarantineInsteadOfDelete ? _quarantine.CreateRunFolder(runId) : null;
        var manifest = new QuarantineManifest { RunId = runId, CreatedAt = started };

        foreach (var item in request.Items)
        {
            // When cancelled, the manifest is saved just before the throw, so items already moved
            // can still be restored.
            if (cancellationToken.IsCancellationRequested && quarantine is not null)
            {
                // Keep the restore record of what was already moved before giving up.
                _quarantine.WriteManifest(quarantine, manifest);
            }
            cancellationToken.ThrowIfCancellationRequested();

            // Re-validate at execution time; selections are never trusted blindly.
            if (item.Safety == SafetyClass.DoNotTouch || ClassificationEngine.IsBlocked(item.Path))
            {
                skipped++;
                notes.Add(CoreLoc.F("cln.blocked", item.DisplayName));
                continue;
            }

            if (item.RequiresAdmin && !PrivilegeStatus.IsAdministrator)
            {
                skipped++;
                notes.Add(CoreLoc.F("cln.needsAdmin", item.DisplayName));
                continue;
            }

            progress?.Report(CoreLoc.F("cln.cleaning", item.DisplayName));

            try
            {
                // This id is matched literally; the bin's size is read before emptying because the
                // size cannot be queried afterwards.
                if (item.Id == "recycle-bin")
                {
                    // The Recycle Bin is emptied directly (it is not a file path).
                    long bytesInBin = RecycleBinApi.Query().SizeBytes;
                    if (RecycleBinApi.Empty())
                    {
                        cleaned++;
                        freed += bytesInBin;
                    }
                    else
                    {
                        skipped++;
                        errors.Add(CoreLoc.T("cln.recycleFail"));
                    }
                    continue;
                }

                // Capture the scanned size before deletion.
                long originalSize = item.SizeBytes;

                // Try a quarantine move first so the cleanup can be restored.
                bool quarantined = false;
                // If the move fails, stored is null and the item falls through to deletion in
                // place without a manifest entry.
                if (quarantine is not null)
                {
                    var stored = _quarantine.MoveToQuarantine(item.Path, quarantine, item.IsDirectory);
                    if (stored is not null)
                    {
                        manifest.Entries.Add(new QuarantineEntry
                        {
                            OriginalPath = item.Path,
                            StoredPath = stored,
                            WasDirectory = item.IsDirectory,
                        });
                        quarantined = true;
                    }
                }

                // Delete whatever is still left at the item's path, in place.
                TryDeleteContents(item);

                // Leftovers in temporary directories are handed on only when the count is above
                // zero, and that count goes into a note.
                if (item.Category == ScanCategory.TemporaryFiles && item.IsDirectory)
                {
                    int pending = PendingFileDelete.ScheduleLeftovers(item.Path);
                    if (pending > 0)
                    {
                        notes.Add(CoreLoc.F("cln.pending", item.DisplayName, pending));
                    }
                }

                long rem = RemainingBytes(item);
                // Freed bytes are the scanned size minus what is still there, clamped at zero: a
                // scanned size of 1000 with 300 left credits 700 and adds a partial note, while
                // 1200 left credits 0.
                long freedThis = Math.Max(0, originalSize - rem);

                // A quarantined item counts as cleaned even if nothing was freed, because it can
                // still be restored from the run folder.
                if (quarantined || freedThis > 0)
                {
                    cleaned++;
                    freed += freedThis;
                    if (rem > 0)
                    {
                        notes.Add(CoreLoc.F("cln.partial", item.DisplayName));
                    }
                }
                else
                {
                    skipped++;
                    errors.Add(CoreLoc.F("cln.inUse", item.DisplayName));
                }
            }
            catch (Exception ex)
            {
                skipped++;
                errors.Add($"{item.DisplayName}: {ex.Message}");
                Log.Warning(ex, "Cleanup failed for {Path}", item.Path);
            }
        }

        // The manifest is written once more after the loop, and a failed write is reported as an
        // error rather than thrown.
        if (quarantine is not null && !_quarantine.WriteManifest(quarantine, manifest))
        {
            errors.Add(CoreLoc.T("cln.manifestFail"));
        }

        var finished = DateTimeOffset.Now;
        // The before-total uses the scanned sizes, so the recycle bin's live size may differ from
        // its entry; BytesAfter is clamped, so freeing 1200 out of a scanned 1000 reports 0 after.
        var sizeBefore = request.Items.Sum(i => i.SizeBytes);

        return new CleanupReport
        {
            RunId = runId,
            StartedAt = started,
            FinishedAt = finished,
            BytesBefore = sizeBefore,
            BytesAfter = Math.Max(0, sizeBefore - freed),
            BytesFreed = freed,
            ItemsAttempted = request.Items.Count,
            ItemsCleaned = cleaned,
            ItemsSkipped = skipped,
            RestorePointName = restoreName,
            QuarantinePath = quarantine,
            Errors = errors,
            Notes = notes,
        };
    }

    /// <summary>
    /// Bytes still present at the item's path. Determined by content, not by whether
    /// the root directory itself could be removed.
    /// </summary>
    private static long RemainingBytes(CleanableItem item)
    {
        // Any I/O failure while measuring reads as zero remaining, which credits the whole scanned
        // size as freed.
        try
        {
            if (item.IsDirectory)
            {
                return Directory.Exists(item.Path)
                    ? FileTreeWalker.Measure(item.Path, CancellationToken.None, 500000).Bytes
                    : 0;
            }

            return File.Exists(item.Path) ? new FileInfo(item.Path).Length : 0;
        }
        catch
        {
            return 0; // indeterminate - caller still credits the sampled size if deleted
        }
    }

    /// <summary>Delete the contents of a directory item, keeping the folder itself (best effort).</summary>
    private static bool TryDeleteContents(CleanableItem item)
    {
        try
        {
            if (item.IsDirectory && Directory.Exists(item.Path))
            {
                // Reparse points are skipped so the walk does not follow junctions or links out of
                // the item's tree, and unreadable folders are passed over instead of throwing.
                var options = new EnumerationOptions
                {
                    RecurseSubdirectories = true,
                    IgnoreInaccessible = true,
                    AttributesToSkip = FileAttributes.ReparsePoint,
                    ReturnSpecialDirectories = false,
                };

                // Every file is checked on its own, since a deep path inside an allowed folder can
                // still be blocked or lie under AppPaths.Root.
                foreach (var file in Directory.EnumerateFiles(item.Path, "*", options))
                {
                    // Never delete protected files or the application's own data tree.
                    if (ClassificationEngine.IsBlocked(file) || file.StartsWith(AppPaths.Root, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    TryRemoveFile(file);
                }

                // Reversing the recursive listing puts children before their parents, so a folder
                // emptied in this pass can be removed before its parent is checked.
                foreach (var dir in Directory.EnumerateDirectories(item.Path, "*", options).Reverse())
                {
                    try
                    {
                        // Only empty directories are deleted, and the root at item.Path is never
                        // in this list, so the item's folder itself stays.
                        if (!Directory.EnumerateFileSystemEntries(dir).Any())
                        {
                            Directory.Delete(dir);
                        }
                    }
                    catch
                    {
                        // leave non-empty/locked directories in place
                    }
                }

                return true;
            }

            // A single-file item is removed only if the classifier does not block its exact path.
            if (File.Exists(item.Path) && !ClassificationEngine.IsBlocked(item.Path))
            {
                return TryRemoveFile(item.Path);
            }
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Delete failed for {Path}", item.Path);
        }

        return false;
    }

    private static bool TryRemoveFile(string file)
    {
        // Two attempts at most: attributes are reset to Normal first so read-only files can be
        // deleted, with a 20 ms pause before the retry.
        for (int attempt = 0; attempt < 2; attempt++)
        {
            try
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
                return true;
            }
            catch
            {
                if (attempt == 0)
                {
                    Thread.Sleep(20);
                }
            }
        }

        return false;
    }
}
