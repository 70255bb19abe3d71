/*
 * Samples CPU, RAM, disk and GPU load, plus process and windowed-app counts, into a
 * PerformanceSnapshot. The first Sample call runs EnsurePrimed, which creates the counters, reads
 * total physical memory through WMI, and makes throwaway reads followed by a 200 ms pause. That
 * pause gives the rate counters a real interval behind their next value. Counter reads go through
 * Read, so a missing or failing counter yields 0 instead of an exception, while GPU failures yield
 * null.
 */
using System.Diagnostics;
using System.Management;
using Renritix.PcCare.Core.Models;

namespace Renritix.PcCare.Core.Performance;

/// <summary>
/// Live performance sampler. Counters are primed once with a short
/// sleep so the first snapshot already reflects a real interval.
/// GPU usage comes from the 3D-engine "GPU Engine" counters; where
/// that category is unavailable the value is null.
/// </summary>
public sealed class PerformanceService : IDisposable
{
    private PerformanceCounter? _cpu;
    private PerformanceCounter? _ramAvailable;
    private PerformanceCounter? _disk;
    private string? _gpuCategory;
    /// <summary>
    /// One counter per 3D-engine instance name; kept between samples and removed once its instance
    /// disappears.
    /// </summary>
    private readonly Dictionary<string, PerformanceCounter> _gpuCounters = new();
    /// <summary>
    /// Stays 0 if the WMI query fails, and Sample then reports RAM as 0%.
    /// </summary>
    private long _totalRamBytes;
    private bool _primed;

    public PerformanceSnapshot Sample()
    {
        EnsurePrimed();
        double cpu = Read(() => _cpu!.NextValue());
        double disk = Read(() => _disk!.NextValue());
        double availableMb = Read(() => _ramAvailable!.NextValue());
        // Converts available megabytes to bytes and takes the free share away from 100; for
        // example, 4096 MB free of 17179869184 bytes is 25% free, so 75% used.
        double ramUsed = _totalRamBytes > 0 ? Math.Clamp(100.0 - availableMb * 1024 * 1024 / _totalRamBytes * 100.0, 0, 100) : 0;

        return new PerformanceSnapshot
        {
            CpuPercent = Math.Clamp(cpu, 0, 100),
            RamPercent = Math.Clamp(ramUsed, 0, 100),
            DiskPercent = Math.Clamp(disk, 0, 100),
            GpuPercent = SampleGpu(),
            ProcessCount = Process.GetProcesses().Length,
            WindowedApps = CountWindowedApps()
        };
    }

    private void EnsurePrimed()
    {
        if (_primed) return;
        // Set before any creation attempt, so a counter that fails to build is never retried; it
        // stays null and reads as 0 through Read.
        _primed = true;
        try { _cpu = new PerformanceCounter("Processor", "% Processor Time", "_Total", readOnly: true); }
        catch (Exception ex) { Serilog.Log.Debug(ex, "CPU counter unavailable"); }
        try { _ramAvailable = new PerformanceCounter("Memory", "Available MBytes", readOnly: true); }
        catch (Exception ex) { Serilog.Log.Debug(ex, "RAM counter unavailable"); }
        try { _disk = new PerformanceCounter("PhysicalDisk", "% Disk Time", "_Total", readOnly: true); }
        catch (Exception ex) { Serilog.Log.Debug(ex, "Disk counter unavailable"); }
        // Only used as a flag: when this fails, SampleGpu returns null without querying the
        // category.
        try { _gpuCategory = new PerformanceCounterCategory("GPU Engine").CategoryName; }
        catch { _gpuCategory = null; }
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT TotalPhysicalMemory FROM Win32_ComputerSystem");
            foreach (ManagementObject mo in searcher.Get())
            {
                _totalRamBytes = Convert.ToInt64(mo["TotalPhysicalMemory"]);
            }
        }
        catch (Exception ex) { Serilog.Log.Debug(ex, "Total RAM query failed"); }
        // A rate counter's first NextValue has no earlier sample, so these reads start the
        // interval, and the sleep makes the first Sample span at least 200 ms.
        _ = Read(() => _cpu!.NextValue());
        _ = Read(() => _disk!.NextValue());
        _ = SampleGpu();
        Thread.Sleep(200);
    }

    private double? SampleGpu()
    {
        if (_gpuCategory == null) return null;
        try
        {
            // Only 3D-engine instances are counted, and at most the first 32 names.
            string[] instances = new PerformanceCounterCategory("GPU Engine").GetInstanceNames()
                .Where(n => n.Contains("engtype_3D", StringComparison.OrdinalIgnoreCase))
                .Take(32)
                .ToArray();
            // Instances are per process: drop the counters of those that are gone.
            foreach (var gone in _gpuCounters.Keys.Except(instances).ToList())
            {
                _gpuCounters[gone].Dispose();
                _gpuCounters.Remove(gone);
            }
            if (instances.Length == 0) return null;
            double total = 0;
            foreach (var instance in instances)
            {
                // Kept between samples: a rate counter's first read is always zero.
                if (!_gpuCounters.TryGetValue(instance, out var counter))
                {
                    counter = _gpuCounters[instance] = new PerformanceCounter("GPU Engine", "Utilization Percentage", instance, readOnly: true);
                }
                // Utilization of every listed instance is summed and then capped at 100, so
                // several busy engines cannot report more than 100%.
                total += counter.NextValue();
            }
            return Math.Clamp(total, 0, 100);
        }
        catch
        {
            return null;
        }
    }

    private static int CountWindowedApps()
    {
        int count = 0;
        foreach (var process in Process.GetProcesses())
        {
            try
            {
                // A process with a main window handle and a non-blank title counts; one whose
                // properties throw, for example by exiting mid-loop, is skipped by the empty
                // catch.
                if (process.MainWindowHandle != IntPtr.Zero && !string.IsNullOrWhiteSpace(process.MainWindowTitle)) count++;
            }
            catch
            {
            }
        }
        return count;
    }

    /// <summary>
    /// The lambdas use the null-forgiving operator, so a counter that was never created throws here
    /// and is reported as 0.
    /// </summary>
    private static double Read(Func<float> read)
    {
        try { return read(); } catch { return 0; }
    }

    public void Dispose()
    {
        _cpu?.Dispose();
        _ramAvailable?.Dispose();
        _disk?.Dispose();
        foreach (var counter in _gpuCounters.Values) counter.Dispose();
    }
}
