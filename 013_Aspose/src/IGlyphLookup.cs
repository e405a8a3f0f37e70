/// <summary>
/// Looks up a glyph by its 16-bit glyph identifier.
/// </summary>
internal interface IGlyphLookup
{
    Glyph GetGlyph(ushort glyphId);
}
