namespace Renritix.PcCare.Core.Windows;

public static class PrivilegeStatus
{
    /// <summary>True when this process runs elevated (as administrator).</summary>
    public static bool IsAdministrator => Environment.IsPrivilegedProcess;
}
