/*
 * Builds each app folder path under the local application data folder, computing it again on every
 * read; EnsureCreated makes Data, Logs and Reports, and CreateDirectory also makes any missing
 * parent such as Root.
 */
namespace Renritix.PcCare.Core.Support;

/// <summary>The app's own folders. Everything the app writes lives under <see cref="Root"/>.</summary>
public static class AppPaths
{
    public static string Root => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Renritix", "PcCare");
    public static string Data => Path.Combine(Root, "Data");
    public static string Logs => Path.Combine(Root, "Logs");
    public static string Reports => Path.Combine(Root, "Reports");
    public static string Database => Path.Combine(Data, "history.db");

    public static void EnsureCreated()
    {
        Directory.CreateDirectory(Data);
        Directory.CreateDirectory(Logs);
        Directory.CreateDirectory(Reports);
    }
}
