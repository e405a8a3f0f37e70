#pragma warning disable 1591

/// <summary>
/// Holds three unsigned values with no checks of range or order.
/// </summary>
internal sealed class UintTriple
{
    internal uint ListLevelIndentation;
    internal uint AdditionalIndent;
    internal uint FirstLineOverride;

    internal UintTriple(uint listLevelIndentation, uint additionalIndent, uint firstLineOverride)
    {
        ListLevelIndentation = listLevelIndentation;
        AdditionalIndent = additionalIndent;
        FirstLineOverride = firstLineOverride;
    }
}
