// Stand-in for Windows performance counters (the System.Diagnostics.PerformanceCounter package) on
// machines that are not Windows: values come from the "PerformanceCounters" list of the machine file.
using System.Text.Json.Nodes;
using WindowsHost;

namespace System.Diagnostics;

public class PerformanceCounter : IDisposable
{
    private readonly string _category;
    private readonly string _counter;
    private readonly string _instance;

    public PerformanceCounter(string categoryName, string counterName, bool readOnly)
        : this(categoryName, counterName, "", readOnly)
    {
    }

    public PerformanceCounter(string categoryName, string counterName, string instanceName, bool readOnly)
    {
        _category = categoryName;
        _counter = counterName;
        _instance = instanceName;
        if (!Rows(categoryName).Any(row => Field(row, "Counter") == counterName))
        {
            throw new InvalidOperationException($"Counter '{counterName}' does not exist in the specified Category.");
        }
    }

    /// <summary>
    /// This stub returns the stored value on every call, while Windows gives 0 on the first read of
    /// a rate counter such as processor time.
    /// </summary>
    public float NextValue()
    {
        JsonNode row = Rows(_category).FirstOrDefault(r => Field(r, "Counter") == _counter && Field(r, "Instance") == _instance)
            ?? throw new InvalidOperationException($"Instance '{_instance}' does not exist in the specified Category.");
        return Convert.ToSingle(MachineFile.Value(row["Value"]) ?? 0);
    }

    public void Dispose()
    {
    }

    /// <summary>The counter rows of one category; an absent category throws, as Windows does.</summary>
    internal static List<JsonNode> Rows(string category)
    {
        var rows = (MachineFile.Instances(MachineFile.Load(), "PerformanceCounters") ?? [])
            .Where(row => Field(row!, "Category") == category)
            .Select(row => row!)
            .ToList();
        return rows.Count > 0 ? rows : throw new InvalidOperationException("Category does not exist.");
    }

    internal static string Field(JsonNode row, string name) => MachineFile.Value(row[name]) as string ?? "";
}

public class PerformanceCounterCategory(string categoryName)
{
    public string CategoryName => categoryName;

    public string[] GetInstanceNames() =>
        PerformanceCounter.Rows(categoryName)
            .Select(row => PerformanceCounter.Field(row, "Instance"))
            .Where(instance => instance.Length > 0)
            .Distinct()
            .ToArray();
}
