/// <summary>
/// Loads glyph characters for a text into a supplied ItemList and returns a list.
/// </summary>
internal interface IGlyphProvider {
    ItemList<char> LoadGlyphs(string text, ItemList<char> glyphs);
}
