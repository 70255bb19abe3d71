/*
 * Builds a list of the machine's physical disks with health, media and bus labels, size, drive
 * letters and reliability readings, using WMI. List runs three queries: the storage-provider disk
 * list, which throws if it is empty, plus letter and reliability maps that each swallow their own
 * failures and come back empty. The maps are joined to disks by DeviceId. Any failure other than
 * cancellation makes List fall back to a plainer Win32_DiskDrive query that gives only model,
 * status and size.
 */
using System.Management;
using Renritix.PcCare.Core.Localization;
using Renritix.PcCare.Core.Models;
using Serilog;

namespace Renritix.PcCare.Core.Disks;

/// <summary>
/// Reads physical disk inventory plus SMART / Storage Spaces health and wear data via
/// the Windows Storage management provider (<c>MSFT_PhysicalDisk</c>).
/// </summary>
public sealed class DiskHealthService
{
    /// <summary>
    /// Runs the blocking WMI work on the thread pool.
    /// </summary>
    public Task<IReadOnlyList<DiskHealthInfo>> ListAsync(CancellationToken cancellationToken = default)
        => Task.Run(() => List(cancellationToken), cancellationToken);

    public IReadOnlyList<DiskHealthInfo> List(CancellationToken cancellationToken = default)
    {
        try
        {
            var disks = QueryPhysicalDisks();
            var letters = MapDriveLetters();
            var reliability = QueryReliabilityCounters();

            foreach (var disk in disks)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Letter keys are the number after PHYSICALDRIVE, so they match the provider's
                // numeric DeviceId when the two sources number disks alike.
                if (letters.TryGetValue(disk.DeviceId, out var letter))
                {
                    disk.DriveLetters = letter;
                }

                if (reliability.TryGetValue(disk.DeviceId, out var rel))
                {
                    disk.TemperatureCelsius = rel.Temperature;
                    disk.WearPercent = rel.Wear;
                    disk.PowerOnHours = rel.PowerOnHours;
                }
            }

            return disks;
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown here so the general handler below cannot turn it into a
            // fallback result.
            throw;
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "Storage provider query failed, falling back to Win32_DiskDrive");
            return Fallback();
        }
    }

    private static List<DiskHealthInfo> QueryPhysicalDisks()
    {
        var results = new List<DiskHealthInfo>();
        using var search = new ManagementObjectSearcher(
            @"root\Microsoft\Windows\Storage",
            "SELECT DeviceId, FriendlyName, MediaType, BusType, HealthStatus, Size FROM MSFT_PhysicalDisk");
        using var disks = search.Get();
        foreach (ManagementObject d in disks)
        {
            var health = ToInt(d["HealthStatus"]); // 0 healthy, 1 warning, 2 unhealthy, 5 unknown
            results.Add(new DiskHealthInfo
            {
                DeviceId = d["DeviceId"]?.ToString() ?? "",
                Model = d["FriendlyName"]?.ToString() ?? CoreLoc.T("disk.unknownDrive"),
                MediaType = MediaTypeLabel(ToInt(d["MediaType"])),
                BusType = BusTypeLabel(ToInt(d["BusType"])),
                Status = health switch { 0 => HealthStatus.Good, 1 => HealthStatus.Warning, 2 => HealthStatus.Issue, _ => HealthStatus.Unknown },
                StatusLabel = health switch { 0 => CoreLoc.T("disk.healthy"), 1 => CoreLoc.T("disk.warning"), 2 => CoreLoc.T("disk.unhealthy"), _ => CoreLoc.T("disk.unknown") },
                SizeBytes = ToLong(d["Size"]),
            });
        }

        if (results.Count == 0)
        {
            // Throwing on an empty result sends List to the Win32_DiskDrive fallback, so an empty
            // provider query is never returned as it is.
            throw new InvalidOperationException(CoreLoc.T("disk.noDisks"));
        }

        return results;
    }

    private static Dictionary<string, Reliability> QueryReliabilityCounters()
    {
        var map = new Dictionary<string, Reliability>(StringComparer.OrdinalIgnoreCase);
        try
        {
            using var search = new ManagementObjectSearcher(
                @"root\Microsoft\Windows\Storage",
                "SELECT DeviceId, Temperature, Wear, PowerOnHours FROM MSFT_StorageReliabilityCounter");
            using var counters = search.Get();
            foreach (ManagementObject c in counters)
            {
                var id = c["DeviceId"]?.ToString();
                // Counters with no device id cannot be joined to a disk and are dropped; a later
                // row with the same id replaces an earlier one.
                if (string.IsNullOrWhiteSpace(id))
                {
                    continue;
                }

                map[id] = new Reliability(
                    Temperature: ToNullableInt(c["Temperature"]),
                    Wear: ToNullableInt(c["Wear"]),
                    PowerOnHours: ToNullableLong(c["PowerOnHours"]));
            }
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "SMART reliability counters unavailable");
        }

        return map;
    }

    /// <summary>
    /// Maps physical disk id -> volume letters by traversing
    /// Win32_LogicalDisk -> Win32_LogicalDiskToPartition -> Win32_DiskDriveToDiskPartition.
    /// </summary>
    private static Dictionary<string, string> MapDriveLetters()
    {
        var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        try
        {
            var partitionToLetter = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            using (var ltp = new ManagementObjectSearcher("SELECT Antecedent, Dependent FROM Win32_LogicalDiskToPartition"))
            using (var rows = ltp.Get())
            {
                foreach (ManagementObject row in rows)
                {
                    // Each association row holds two WMI object paths; the quoted keys are taken
                    // out, e.g. Win32_LogicalDisk.DeviceID="C:" gives "C:".
                    var partition = ExtractQuoted(row["Antecedent"]?.ToString() ?? "");
                    var letter = ExtractQuoted(row["Dependent"]?.ToString() ?? "");
                    if (!string.IsNullOrEmpty(letter) && !string.IsNullOrEmpty(partition))
                    {
                        // When one partition appears twice, the last letter wins.
                        partitionToLetter[partition] = letter;
                    }
                }
            }

            using var dtp = new ManagementObjectSearcher("SELECT Antecedent, Dependent FROM Win32_DiskDriveToDiskPartition");
            using var rows2 = dtp.Get();
            foreach (ManagementObject row in rows2)
            {
                var disk = ExtractQuoted(row["Antecedent"]?.ToString() ?? "");
                var partition = ExtractQuoted(row["Dependent"]?.ToString() ?? "");
                if (string.IsNullOrEmpty(disk) || !partitionToLetter.TryGetValue(partition, out var letter))
                {
                    continue;
                }

                // The disk key is everything after the last PHYSICALDRIVE, so a path ending in
                // PHYSICALDRIVE0 gives key "0"; rows without that marker are skipped.
                var index = disk.LastIndexOf("PHYSICALDRIVE", StringComparison.OrdinalIgnoreCase);
                if (index < 0)
                {
                    continue;
                }

                var key = disk.Substring(index + "PHYSICALDRIVE".Length);
                // Several volumes on one disk build a comma-joined list such as "C:, D:".
                map[key] = map.TryGetValue(key, out var existing) ? existing + ", " + letter : letter;
            }
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "Drive letter mapping failed");
        }

        return map;
    }

    private static IReadOnlyList<DiskHealthInfo> Fallback()
    {
        var results = new List<DiskHealthInfo>();
        using var search = new ManagementObjectSearcher("SELECT DeviceID, Model, Status, Size FROM Win32_DiskDrive");
        using var disks = search.Get();
        foreach (ManagementObject d in disks)
        {
            var status = d["Status"]?.ToString() ?? "";
            // Only the exact text OK, ignoring case, counts as healthy; any other value is shown
            // as the label with Issue status, and a missing value shows the unknown label.
            var ok = status.Equals("OK", StringComparison.OrdinalIgnoreCase);
            results.Add(new DiskHealthInfo
            {
                DeviceId = d["DeviceID"]?.ToString() ?? "",
                Model = d["Model"]?.ToString() ?? CoreLoc.T("disk.unknownDrive"),
                Status = ok ? HealthStatus.Good : HealthStatus.Issue,
                StatusLabel = ok ? CoreLoc.T("disk.healthy") : d["Status"]?.ToString() ?? CoreLoc.T("disk.unknown"),
                SizeBytes = ToLong(d["Size"]),
            });
        }

        return results;
    }

    private static string ExtractQuoted(string wmiPath)
    {
        var start = wmiPath.IndexOf('"');
        var end = wmiPath.LastIndexOf('"');
        // Takes the text between the first and the last double quote, and gives an empty string if
        // there are fewer than two quotes.
        return start >= 0 && end > start ? wmiPath[(start + 1)..end] : "";
    }

    /// <summary>
    /// A missing value becomes -1, which no label switch maps, so it falls to the unknown or empty
    /// default.
    /// </summary>
    private static int ToInt(object? value) => value is null ? -1 : Convert.ToInt32(value);

    private static long ToLong(object? value) => value is null ? 0 : Convert.ToInt64(value);

    private static int? ToNullableInt(object? value) => value is null ? null : Convert.ToInt32(value);

    private static long? ToNullableLong(object? value) => value is null ? null : Convert.ToInt64(value);

    private static string MediaTypeLabel(int mediaType) => mediaType switch
    {
        3 => "HDD",
        4 => "SSD",
        5 => "SCM",
        _ => "Unknown",
    };

    /// <summary>
    /// Bus codes not listed here give an empty label rather than a word.
    /// </summary>
    private static string BusTypeLabel(int busType) => busType switch
    {
        7 => "USB",
        11 => "SATA",
        12 => "SAS",
        17 => "NVMe",
        _ => "",
    };

    /// <summary>
    /// Each field is null when the provider did not report that counter.
    /// </summary>
    private sealed record Reliability(int? Temperature, int? Wear, long? PowerOnHours);
}
