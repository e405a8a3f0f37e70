/// <summary>
/// Moves the device context's window rectangle to the point (end glyph, start glyph) of a glyph
/// range, both cast to int, and returns cdwc's result.
/// </summary>
internal sealed class EntityConverter4 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        var range = (GlyphRange) a;
        var rect = c.GetWindowRect();
        rect.SetLocation(new IntPoint((int) range.GetEndGlyph(), (int) range.GetStartGlyph()));
        c.SetWindowRect(rect);
        return RenderResult2.cdwc();
    }
}
