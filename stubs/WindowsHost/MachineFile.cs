// Stand-in for Windows: the machine file, one JSON object that describes the Windows PC which
// WMI, the service manager and the performance counters report on:
// { "<WMI class>": [ { "<property>": value, ... }, ... ], ..., "PerformanceCounters": [ { "Category", "Counter", "Instance", "Value" }, ... ] }
// It is read afresh on every query from $PCCARE_MACHINE, else from machine.json beside this assembly.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace WindowsHost;

internal static class MachineFile
{
    private static string Location =>
        Environment.GetEnvironmentVariable("PCCARE_MACHINE") is { Length: > 0 } path
            ? path
            : Path.Combine(Path.GetDirectoryName(typeof(MachineFile).Assembly.Location)!, "machine.json");

    internal static JsonObject Load() => JsonNode.Parse(File.ReadAllText(Location))!.AsObject();

    internal static void Save(JsonObject machine) =>
        File.WriteAllText(Location, machine.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));

    /// <summary>The instances of one class, or null when the machine has none of that class.</summary>
    internal static JsonArray? Instances(JsonObject machine, string className) => machine[className] as JsonArray;

    /// <summary>A JSON value as WMI hands it back: long (double when fractional), string, bool or null.</summary>
    internal static object? Value(JsonNode? node) => node?.GetValueKind() switch
    {
        JsonValueKind.Number => node.GetValue<JsonElement>().TryGetInt64(out long whole) ? whole : node.GetValue<double>(),
        JsonValueKind.String => node.GetValue<string>(),
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        null or JsonValueKind.Null => null,
        _ => node.ToJsonString(),
    };
}
