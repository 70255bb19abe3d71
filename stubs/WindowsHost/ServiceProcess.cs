// Stand-in for the Windows service manager (the System.ServiceProcess.ServiceController package) on
// machines that are not Windows: a service's status is the State of its Win32_Service instance in the machine file.
using WindowsHost;

namespace System.ServiceProcess;

public enum ServiceControllerStatus
{
    Stopped = 1,
    StartPending = 2,
    StopPending = 3,
    Running = 4,
    ContinuePending = 5,
    PausePending = 6,
    Paused = 7,
}

public class ServiceController(string name) : IDisposable
{
    public ServiceControllerStatus Status
    {
        get
        {
            var service = MachineFile.Instances(MachineFile.Load(), "Win32_Service")?
                .FirstOrDefault(s => string.Equals(MachineFile.Value(s?["Name"]) as string, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"Service {name} was not found on computer '.'.");
            return Enum.Parse<ServiceControllerStatus>(((string)MachineFile.Value(service["State"])!).Replace(" ", ""), ignoreCase: true);
        }
    }

    public void Dispose()
    {
    }
}
