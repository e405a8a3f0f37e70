/// <summary>
/// Returns a new ShortTag wrapping the requested ushort on every call.
/// </summary>
internal sealed class ElementFactory2 : IGlyphLookup
{
	public Glyph GetGlyph(ushort glyphLength)
	{
		return new ShortTag(glyphLength);
	}
}
