/*
 * Describes a run of glyphs. Glyphs are addressed by index for their outline and fill paths,
 * bounds, ids, origins, advances, transforms and visibility, and origin, transform and visibility
 * can also be set. Whole-run members give the font, the glyph count, the full outline, an offset
 * outline and the actual and geometric bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal interface IGlyphRun
{
	/// <summary>
	/// GraphicsPath and Matrix are disposable GDI+ objects, and this contract does not say who
	/// disposes the returned instances.
	/// </summary>
	GraphicsPath GetGlyphOutline(int index);

	GraphicsPath GetGlyphPath(int index);

	RectangleF GetGlyphBounds(int index);

	IFontFace2 Font { get; }

	int GetGlyphId(int index);

	int[] GetGlyphIds(int startIndex, int endIndex, int[] data);

	PointF GetGlyphOrigin(int index);

	float[] GetAdvances(int startIndex, int endIndex, float[] data);

	Matrix GetGlyphTransform(int glyphIndex);

	GraphicsPath GetGlyphFillPath(int glyphIndex);

	RectangleF ActualBounds { get; }

	void SetGlyphOrigin(int index, PointF displacement);

	void SetGlyphTransform(int glyphIndex, Matrix matrix);

	void SetGlyphVisible(int glyphIndex, bool value);

	bool IsGlyphVisible(int glyphIndex);

	int GlyphsLength { get; }

	GraphicsPath Outline { get; }

	GraphicsPath GetOutlineOffset(float x, float y);

	RectangleF GeometricBounds { get; }

	RectangleF GetSubsetBounds(AttributedTextIterator renderer);
}
