/// <summary>
/// Looks up glyphs by wrapping each glyph index in a UShortHandle.
/// </summary>
internal sealed class WrapperFactory : IGlyphLookup
{

    public WrapperFactory()
    {
    }

    public Glyph GetGlyph(ushort glyphIndex) => new UShortHandle(glyphIndex);
}
