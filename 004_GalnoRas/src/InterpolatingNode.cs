/// <summary>
/// Returns the bearing of the glyph from bugb, converted to design units for the given size.
/// </summary>
internal sealed class InterpolatingNode : InterpolationBase
{
    protected override float __n483672f28cf261cd5e22fded(int glyphIndex, float size)
    {
        return bugb.ToDesignUnits((float)bugb.GetGlyphBearing(glyphIndex), size);
    }
}
