using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The tests set environment variables and the current folder: none runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renritix.PcCare.Core.Tests;

/// <summary>
/// Before any test runs, LocalApplicationData, ApplicationData and the temp folder point at a fresh
/// scratch folder, and the Windows tool stand-ins of stubs/windows-tools come first on PATH.
/// </summary>
internal static class TestEnvironment
{
    public static string Scratch { get; private set; } = "";

    [ModuleInitializer]
    internal static void UseScratchFolders()
    {
        // Removed when the process exits, so every run starts with empty folders.
        Scratch = Directory.CreateTempSubdirectory("renritix-tests-").FullName;
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(Scratch, recursive: true);
        // On Unix .NET resolves LocalApplicationData from XDG_DATA_HOME and ApplicationData from
        // XDG_CONFIG_HOME.
        SetVariable("XDG_DATA_HOME", NewFolder("local"));
        SetVariable("XDG_CONFIG_HOME", NewFolder("roaming"));
        FreshTemp();

        var root = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the output folder. If the stubs folder is never found, this fails once the
        // filesystem root has no parent.
        while (!Directory.Exists(Path.Combine(root.FullName, "stubs", "windows-tools")))
        {
            root = root.Parent!;
        }
        string tools = Path.Combine(root.FullName, "stubs", "windows-tools");
        Environment.SetEnvironmentVariable("PATH", tools + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
    }

    [DllImport("libc", EntryPoint = "setenv")]
    private static extern int NativeSetEnv(string name, string value, int overwrite);

    /// <summary>Sets a variable for .NET and for native code too (the shell32 stand-in reads XDG_DATA_HOME).</summary>
    private static void SetVariable(string name, string value)
    {
        Environment.SetEnvironmentVariable(name, value);
        // On Unix, Environment.SetEnvironmentVariable changes only .NET's copy, so native code
        // needs setenv as well.
        NativeSetEnv(name, value, 1);
    }

    public static string NewFolder(string name) => Directory.CreateDirectory(Path.Combine(Scratch, name)).FullName;

    /// <summary>Points the temp folder at a new empty folder and returns it.</summary>
    public static string FreshTemp()
    {
        string temp = NewFolder("temp-" + Guid.NewGuid().ToString("N")[..8]);
        // Path.GetTempPath reads TMPDIR on Unix.
        SetVariable("TMPDIR", temp);
        return temp;
    }

    /// <summary>Writes a machine file for the Windows stand-in and points PCCARE_MACHINE at it.</summary>
    public static string UseMachine(string json)
    {
        string path = Path.Combine(Scratch, "machine-" + Guid.NewGuid().ToString("N")[..8] + ".json");
        File.WriteAllText(path, json);
        // Set for .NET only; the machine file is read from managed code.
        Environment.SetEnvironmentVariable("PCCARE_MACHINE", path);
        return path;
    }

    public static void WriteFile(string path, int bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, new byte[bytes]);
    }
}
