/// <summary>
/// Fetches glyph data by index through a parse handle.
/// </summary>
internal interface IGlyphSource
{
    GlyphData GetGlyph(IParseHandle handle, int index);
}
