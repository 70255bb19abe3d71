/*
 * Exercises the Windows-facing services: repair catalog texts, service diagnosis, repair jobs,
 * disk health, Windows Update, driver installs, restore points and performance sampling. Each test
 * describes the machine in JSON through UseMachine, naming WMI classes and counters, then checks
 * what the service makes of them. Command-line tools are found through PATH and print back the
 * command they were given, so the asserts pin the exact invocations.
 */
using System.Text.RegularExpressions;
using Renritix.PcCare.Core.Disks;
using Renritix.PcCare.Core.Drivers;
using Renritix.PcCare.Core.Models;
using Renritix.PcCare.Core.Performance;
using Renritix.PcCare.Core.Repair;
using Renritix.PcCare.Core.Safety;
using Renritix.PcCare.Core.Updates;
using static Renritix.PcCare.Core.Tests.TestEnvironment;

namespace Renritix.PcCare.Core.Tests;

public class WindowsTests
{
    [Fact]
    public void RepairCatalogShowsNoRawKeys()
    {
        Assert.All(RepairCatalog.Actions, a =>
        {
            // A title or explanation shaped like a dotted key, one word, a dot and another word,
            // means a translation lookup fell through.
            Assert.DoesNotMatch(new Regex(@"^\w+\.\w+$"), a.Title);
            Assert.DoesNotMatch(new Regex(@"^\w+\.\w+$"), a.Explanation);
        });
        Assert.Equal("Windows System Files — Scan", RepairCatalog.Actions[0].Title);
    }

    [Fact]
    public void ServiceDiagnosisFlagsStoppedCriticalServices()
    {
        UseMachine("""
            { "Win32_Service": [ { "Name": "wuauserv", "State": "Running" }, { "Name": "BITS", "State": "Stopped" },
                                 { "Name": "Spooler", "State": "Stopped" }, { "Name": "Dnscache", "State": "Running" } ] }
            """);

        // Ten services come back though the machine lists four. The names follow the service's own
        // list and spelling, which is why the case-sensitive dictionary is keyed with bits and
        // spooler in lower case.
        var services = new RepairCenterService().DiagnoseServices().ToDictionary(s => s.Name);

        Assert.Equal(10, services.Count);
        Assert.Equal(("Running", false), (services["wuauserv"].Status, services["wuauserv"].IsProblem));
        // A stopped BITS is not a problem while a stopped Spooler is, so only some services count
        // as critical. A service that is not found is not flagged either.
        Assert.Equal(("Stopped", false), (services["bits"].Status, services["bits"].IsProblem));
        Assert.Equal(("Stopped", true), (services["spooler"].Status, services["spooler"].IsProblem));
        Assert.Equal(("Not found", false), (services["EventLog"].Status, services["EventLog"].IsProblem));
    }

    [Fact]
    public async Task RepairJobsRunTheirToolsInOrder()
    {
        var repair = new RepairCenterService();

        Assert.Equal("ipconfig.exe /flushdns", await repair.RunJobAsync("dns-flush"));
        // Multi-step jobs return one line per command, in run order, joined by
        // Environment.NewLine.
        Assert.Equal(["netsh.exe winsock reset", "netsh.exe int ip reset", "ipconfig.exe /flushdns"], (await repair.RunJobAsync("winsock-reset")).Split(Environment.NewLine));
        Assert.Equal(["net.exe stop wuauserv", "net.exe stop bits", "net.exe start bits", "net.exe start wuauserv"], (await repair.RunJobAsync("wu-services-restart")).Split(Environment.NewLine));
        // An unknown id returns a message instead of throwing, unlike RunSystemRepairAsync.
        Assert.Equal("Unknown action.", await repair.RunJobAsync("defrag-everything"));
    }

    [Fact]
    public async Task DiskHealthReadsTheStorageProvider()
    {
        // Disk 0 has reliability counters and one partition, while disk 1 has no counters and two
        // partitions. Backslashes in the drive ids are doubled twice, because JSON decoding halves
        // them once and leaves the escaped form used inside WMI reference strings.
        UseMachine("""
            {
              "MSFT_PhysicalDisk": [
                { "DeviceId": "0", "FriendlyName": "Fast SSD", "MediaType": 4, "BusType": 17, "HealthStatus": 0, "Size": 512110190592 },
                { "DeviceId": "1", "FriendlyName": "Old HDD", "MediaType": 3, "BusType": 11, "HealthStatus": 1, "Size": 2000398934016 } ],
              "MSFT_StorageReliabilityCounter": [ { "DeviceId": "0", "Temperature": 41, "Wear": 7, "PowerOnHours": 3120 } ],
              "Win32_LogicalDiskToPartition": [
                { "Antecedent": "Win32_DiskPartition.DeviceID=\"Disk #0, Partition #1\"", "Dependent": "Win32_LogicalDisk.DeviceID=\"C:\"" },
                { "Antecedent": "Win32_DiskPartition.DeviceID=\"Disk #1, Partition #0\"", "Dependent": "Win32_LogicalDisk.DeviceID=\"D:\"" },
                { "Antecedent": "Win32_DiskPartition.DeviceID=\"Disk #1, Partition #1\"", "Dependent": "Win32_LogicalDisk.DeviceID=\"E:\"" } ],
              "Win32_DiskDriveToDiskPartition": [
                { "Antecedent": "Win32_DiskDrive.DeviceID=\"\\\\\\\\.\\\\PHYSICALDRIVE0\"", "Dependent": "Win32_DiskPartition.DeviceID=\"Disk #0, Partition #1\"" },
                { "Antecedent": "Win32_DiskDrive.DeviceID=\"\\\\\\\\.\\\\PHYSICALDRIVE1\"", "Dependent": "Win32_DiskPartition.DeviceID=\"Disk #1, Partition #0\"" },
                { "Antecedent": "Win32_DiskDrive.DeviceID=\"\\\\\\\\.\\\\PHYSICALDRIVE1\"", "Dependent": "Win32_DiskPartition.DeviceID=\"Disk #1, Partition #1\"" } ]
            }
            """);

        var disks = await new DiskHealthService().ListAsync();

        // Drives are joined to their letters through the partition links, so disk 1 lists both D:
        // and E:.
        Assert.Equal(2, disks.Count);
        var (ssd, hdd) = (disks[0], disks[1]);
        Assert.Equal((HealthStatus.Good, "Healthy", "SSD", "NVMe", "C:"), (ssd.Status, ssd.StatusLabel, ssd.MediaType, ssd.BusType, ssd.DriveLetters));
        Assert.Equal((41, 7, 3120L), (ssd.TemperatureCelsius, ssd.WearPercent, ssd.PowerOnHours));
        Assert.Equal((HealthStatus.Warning, "HDD", "SATA", "D:, E:"), (hdd.Status, hdd.MediaType, hdd.BusType, hdd.DriveLetters));
        // Disk 1 has no reliability counter row, so its temperature label reads Not reported.
        Assert.Equal("Not reported", hdd.TemperatureLabel);
    }

    [Fact]
    public async Task DiskHealthFallsBackToDiskDrivesWithoutTheStorageProvider()
    {
        // With no MSFT_PhysicalDisk class present, the service falls back to Win32_DiskDrive. The
        // second drive reports no Size.
        UseMachine("""
            { "Win32_DiskDrive": [ { "DeviceID": "\\\\.\\PHYSICALDRIVE0", "Model": "Basic Disk", "Status": "OK", "Size": 256060514304 },
                                   { "DeviceID": "\\\\.\\PHYSICALDRIVE1", "Model": "Failing Disk", "Status": "Pred Fail" } ] }
            """);

        var disks = await new DiskHealthService().ListAsync();

        // OK maps to Good with the Healthy label, while Pred Fail becomes an Issue labelled with
        // the raw status text.
        Assert.Equal([("Basic Disk", HealthStatus.Good, "Healthy"), ("Failing Disk", HealthStatus.Issue, "Pred Fail")], disks.Select(d => (d.Model, d.Status, d.StatusLabel)));
    }

    [Fact]
    public async Task WindowsUpdateIsNotCheckedOffWindows()
    {
        // The check reports that it did not run: Checked is false, the status is not counted as up
        // to date, and Error is non-blank.
        var status = await new WindowsUpdateService().CheckAsync();

        Assert.False(status.Checked);
        Assert.False(status.IsUpToDate);
        Assert.False(string.IsNullOrWhiteSpace(status.Error));
    }

    [Fact]
    public async Task DriverInstallGoesThroughTheJobRunner()
    {
        // An empty offer list and an id string of only whitespace each return their own message.
        Assert.Empty(await WindowsUpdateDrivers.SearchAsync());
        Assert.Equal("No driver updates were selected.", await WindowsUpdateDrivers.InstallAsync([]));
        Assert.Equal("No update ids were provided.", WindowsUpdateDrivers.InstallIdentities(" \n "));

        string installed = await WindowsUpdateDrivers.InstallAsync([new DriverUpdateOffer { Title = "Contoso Camera", UpdateId = "6c1d2a" }]);

        // Installing one offer gives the same text as InstallIdentities called with that offer's
        // UpdateId.
        Assert.Equal(WindowsUpdateDrivers.InstallIdentities("6c1d2a"), installed);
        Assert.NotEqual("No update ids were provided.", installed);
    }

    [Fact]
    public void RestorePointIsCreatedOnlyWhenSystemRestoreAnswers()
    {
        string machine = UseMachine("""{ "SystemRestore": [] }""");
        // A restore point is created only when the process is privileged and the machine has a
        // SystemRestore entry. On success the name is returned and also recorded in the machine
        // file.
        string? expected = Environment.IsPrivilegedProcess ? "Before driver update" : null;

        Assert.Equal(expected, new RestorePointService().TryCreate("Before driver update"));
        Assert.Equal(expected is not null, File.ReadAllText(machine).Contains("Before driver update"));

        UseMachine("{}");
        // Without SystemRestore in the machine file, TryCreate returns null whether or not the
        // process is privileged.
        Assert.Null(new RestorePointService().TryCreate("Before cleanup"));
    }

    [Fact]
    public void PerformanceSampleReadsTheCounters()
    {
        // 17179869184 bytes is 16384 MB, so with 4096 MB available, 75 % is in use. The disk
        // counter reads 140.
        UseMachine("""
            {
              "Win32_ComputerSystem": [ { "TotalPhysicalMemory": 17179869184 } ],
              "PerformanceCounters": [
                { "Category": "Processor", "Counter": "% Processor Time", "Instance": "_Total", "Value": 37.5 },
                { "Category": "Memory", "Counter": "Available MBytes", "Instance": "", "Value": 4096 },
                { "Category": "PhysicalDisk", "Counter": "% Disk Time", "Instance": "_Total", "Value": 140 } ]
            }
            """);
        // PerformanceService is disposable, so using releases it at the end of the test.
        using var performance = new PerformanceService();

        var sample = performance.Sample();

        Assert.Equal(37.5, sample.CpuPercent);
        Assert.Equal(75, sample.RamPercent, precision: 6);
        // The 140 disk reading is capped at 100.
        Assert.Equal(100, sample.DiskPercent);
        // No GPU counter is listed, so GpuPercent is null instead of zero.
        Assert.Null(sample.GpuPercent);
        Assert.True(sample.ProcessCount > 0);
    }
}
