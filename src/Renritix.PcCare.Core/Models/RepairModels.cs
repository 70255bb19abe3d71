namespace Renritix.PcCare.Core.Models;

/// <summary>
/// One fixable problem on the Repair page: what it is, what the button does,
/// and whether it needs administrator rights.
/// </summary>
public sealed class RepairAction
{
    public required string Id { get; init; }
    public required string Title { get; init; }
    public required string Explanation { get; init; }
    public required string RunLabel { get; init; }      // the button's words
    public bool NeedsAdmin { get; init; }
    public required string Kind { get; init; }          // which RepairActions method to run
    /// <summary>
    /// Optional. Only kinds that act on a specific target need it.
    /// </summary>
    public string? Payload { get; init; }               // e.g. the desktop folder path
}
