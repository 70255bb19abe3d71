// Stand-in for Windows WMI (the System.Management package) on machines that are not Windows:
// queries return the instances of the class named after FROM in the machine file (see MachineFile.cs).
using System.Collections;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using WindowsHost;

namespace System.Management;

public class ManagementException(string message) : Exception(message);

public class ObjectGetOptions;

public class ManagementBaseObject : IDisposable
{
    private readonly Dictionary<string, object?> _properties = new(StringComparer.OrdinalIgnoreCase);

    internal ManagementBaseObject(JsonObject? instance = null)
    {
        foreach (var (name, value) in instance ?? [])
        {
            _properties[name] = MachineFile.Value(value);
        }
    }

    public object? this[string propertyName]
    {
        // A property the instance lacks gives null in this stub, unlike WMI, which throws a
        // ManagementException with "Not found".
        get => _properties.GetValueOrDefault(propertyName);
        set => _properties[propertyName] = value;
    }

    internal JsonObject ToJson() => new(_properties.Select(p => KeyValuePair.Create(p.Key, JsonSerializer.SerializeToNode(p.Value))));

    public void Dispose()
    {
    }
}

public class ManagementObject : ManagementBaseObject
{
    internal ManagementObject(JsonObject? instance = null) : base(instance)
    {
    }
}

public class ManagementObjectCollection : IEnumerable, IDisposable
{
    private readonly List<ManagementObject> _objects;

    internal ManagementObjectCollection(List<ManagementObject> objects) => _objects = objects;

    public int Count => _objects.Count;

    public IEnumerator GetEnumerator() => _objects.GetEnumerator();

    public void Dispose()
    {
    }
}

public class ManagementObjectSearcher : IDisposable
{
    private readonly string _query;

    public ManagementObjectSearcher(string queryString) => _query = queryString;

    /// <summary>
    /// The scope is ignored here, so every query reads the same machine file whatever namespace WMI
    /// would use.
    /// </summary>
    public ManagementObjectSearcher(string scope, string queryString) => _query = queryString;

    public ManagementObjectCollection Get()
    {
        // Only the class after FROM is used: the WHERE clause and the selected columns are
        // ignored, so every instance with all its properties comes back, unlike WMI.
        string className = Regex.Match(_query, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
        JsonArray instances = MachineFile.Instances(MachineFile.Load(), className)
            ?? throw new ManagementException("Invalid class " + className);
        return new ManagementObjectCollection(instances.Select(i => new ManagementObject(i!.AsObject())).ToList());
    }

    public void Dispose()
    {
    }
}

/// <summary>A WMI class and its methods; only SystemRestore.CreateRestorePoint is served.</summary>
public class ManagementClass : ManagementObject
{
    private readonly string _className;

    public ManagementClass(string path, string className, ObjectGetOptions options) => _className = className;

    public ManagementBaseObject GetMethodParameters(string methodName) => new();

    /// <summary>CreateRestorePoint appends its in-parameters to the machine file as a new SystemRestore instance.</summary>
    public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object? options)
    {
        JsonObject machine = MachineFile.Load();
        JsonArray restorePoints = MachineFile.Instances(machine, _className)
            ?? throw new ManagementException("Invalid class " + _className);
        if (_className != "SystemRestore" || methodName != "CreateRestorePoint")
        {
            throw new ManagementException("Invalid method " + methodName);
        }

        restorePoints.Add(inParameters.ToJson());
        MachineFile.Save(machine);
        var result = new ManagementBaseObject();
        result["ReturnValue"] = 0L;
        return result;
    }
}
