using System.Globalization;

namespace Renritix.PcCare.Core.Support;

public static class NumberText
{
    /// <summary>A count as text with no decimals, in the current culture.</summary>
    public static string F0(double value) => value.ToString("F0", CultureInfo.CurrentCulture);
}
