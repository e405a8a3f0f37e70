/// <summary>
/// A shape record that holds a start glyph and an end glyph as 16-bit values, set and read with no
/// range checks.
/// </summary>
internal sealed class GlyphRange : ShapeRecord5
{
    private short startGlyph;
    private short endGlyph;
    internal short GetStartGlyph()
    {
        return startGlyph;
    }
    internal void SetStartGlyph(short value)
    {
        startGlyph = value;
    }
    internal short GetEndGlyph()
    {
        return endGlyph;
    }
    internal void SetEndGlyph(short value)
    {
        endGlyph = value;
    }
}
