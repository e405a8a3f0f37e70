/// <summary>
/// Represents a provider of the default item kind.
/// </summary>
internal sealed class DefaultKindProvider : SegmentSequence
{
    /// <summary>
    /// Gets the default item kind.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ItemKind2 Alignment()
    {
        return ItemKind2.Default;
    }
}
