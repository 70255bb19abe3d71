using System.Management;
using Renritix.PcCare.Core.Windows;
using Serilog;

namespace Renritix.PcCare.Core.Safety;

/// <summary>
/// Creates a Windows System Restore point before destructive operations.
///
/// Requires administrator privileges. If elevation is missing or the OS rejects the
/// request (e.g. Home editions restrict System Restore), this returns null and the
/// caller is expected to handle the absence — a missing restore point is logged and
/// reported to the user, never silently assumed.
/// </summary>
public sealed class RestorePointService
{
    /// <summary>Returns the restore point description, or null when one could not be created.</summary>
    public string? TryCreate(string description)
    {
        if (!PrivilegeStatus.IsAdministrator)
        {
            Log.Information("Skipping restore point — process is not elevated.");
            return null;
        }

        try
        {
            using var scope = new ManagementClass(@"\\.\root\default", "SystemRestore", new ObjectGetOptions());
            using var inputParams = scope.GetMethodParameters("CreateRestorePoint");
            inputParams["Description"] = description;
            inputParams["RestorePointType"] = 0;             // APPLICATION_INSTALL
            inputParams["EventType"] = 100;                  // BEGIN_SYSTEM_CHANGE

            using var result = scope.InvokeMethod("CreateRestorePoint", inputParams, null);
            var code = Convert.ToInt32(result["ReturnValue"]);
            if (code == 0)
            {
                Log.Information("Created restore point: {Description}", description);
                return description;
            }

            Log.Warning("CreateRestorePoint returned {Code}", code);
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Could not create a System Restore point.");
        }

        return null;
    }
}
