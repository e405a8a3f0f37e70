/// <summary>
/// A DimensionStyleBlock variant whose ShouldClipOutside always returns false.
/// </summary>
internal sealed class SeekUnsupportedHandler : DimensionStyleBlock
{
    protected override bool ShouldClipOutside()
    {
        return false;
    }
}
