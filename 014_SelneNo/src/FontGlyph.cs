/*
 * Builds a one-character text box from the font's glyph metrics. The advance width and the left
 * side bearing are normalized to em against x. Top is 0, bottom is y, and right is left plus
 * width.
 */
using SelneNo.FileFormats.Svg.Svg2.Fonts;

internal sealed class FontGlyph : BoundedText
{
	public FontGlyph(FontSpec fontFeatures, float x, float y, char ch)
		: base(ch.ToString(), ch)
	{
		GlyphMetrics2 glyphObject = fontFeatures.TrueTypeFont.Glyphs.GetGlyphObject(ch);
		MoveX(fontFeatures.TrueTypeFont.NormalizeGlyphWidthToEm(glyphObject.AdvanceWidth, x));
		SetLeft(fontFeatures.TrueTypeFont.NormalizeGlyphWidthToEm(glyphObject.LeftSideBearing, x));
		SetTop(0f);
		SetRight(GetLeft() + GetWidth());
		SetBottom(y);
	}
}
