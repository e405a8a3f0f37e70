/// <summary>
/// Matches only when the resolved bncl value exactly equals the X component of the options' size.
/// </summary>
internal class ZeroWidthFilter : ConfiguredBase
{
    public override bool Matches(RenderOptions4 options)
    {
        float width = GetResolved().bncl();
        PixelPoint size = options.GetSize();
        return width == size.GetX();
    }
}
