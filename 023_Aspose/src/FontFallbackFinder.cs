/*
 * Looks a font up by name and style in a collection built from the given markers, and falls back
 * to the shared FontRegistry when that gives null.
 */
using System.Drawing;

internal sealed class FontFallbackFinder : FontLayoutProvider
{
	private readonly FontCollection collection;
	public FontFallbackFinder(BaseMarker[] markers)
	{
		collection = new FontCollection(markers);
	}
	public override DataSource3 ResolveFont(string name, FontStyle style)
	{
		DataSource3 font = collection.d(name, style, false);
		if (font == null)
		{
			font = FontRegistry.GetInstance().ResolveFont(name, style);
		}
		return font;
	}
}
