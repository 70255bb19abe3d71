/*
 * Sets up the global Serilog logger to write Information-level entries and above to daily rolling
 * files in the app's log folder, keeping 14 files and starting a new one past 10 MB.
 */
using Serilog;
using Serilog.Events;

namespace Renritix.PcCare.Core.Logging;

public static class LogBootstrapper
{
    public static void Start()
    {
        // The log folder must exist before the file sink writes to it.
        Support.AppPaths.EnsureCreated();
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .WriteTo.File(
                Path.Combine(Support.AppPaths.Logs, "renritix-.log"),
                rollingInterval: Serilog.RollingInterval.Day,
                rollOnFileSizeLimit: true,
                retainedFileCountLimit: 14,
                fileSizeLimitBytes: 10 * 1024 * 1024,
                outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();
    }
}
