namespace Renritix.PcCare.Core.Drivers;

/// <summary>A driver update that Windows Update offers for this PC.</summary>
public sealed class DriverUpdateOffer
{
    public required string Title { get; init; }
    public required string UpdateId { get; init; }
}
