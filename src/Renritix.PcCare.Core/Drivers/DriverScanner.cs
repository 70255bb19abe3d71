using System.Management;
using Renritix.PcCare.Core.Localization;

namespace Renritix.PcCare.Core.Drivers;

/// <summary>Devices that Windows reports with a driver or hardware problem.</summary>
public static class DriverScanner
{
    /// <summary>Names of the devices whose ConfigManagerErrorCode is not 0. A WMI failure propagates.</summary>
    public static IReadOnlyList<string> ProblemNames()
    {
        using var searcher = new ManagementObjectSearcher("SELECT Name, ConfigManagerErrorCode FROM Win32_PnPEntity");
        using var devices = searcher.Get();
        return devices.Cast<ManagementObject>()
            .Where(device => Convert.ToInt64(device["ConfigManagerErrorCode"] ?? 0) != 0)
            .Select(device => device["Name"]?.ToString() ?? CoreLoc.T("drv.unknownDev"))
            .ToList();
    }
}
