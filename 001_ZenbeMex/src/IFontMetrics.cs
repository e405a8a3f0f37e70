/*
 * Declares font queries for family name, ascent, style, spacing, kerning, scale, boldness, glyph
 * presence, per-glyph advance and text measurement as a SizeF.
 */
using System.Drawing;

internal interface IFontMetrics
{
	string FamilyName();

	float Ascent();

	FontStyle Style();

	float LineSpacing();

	float Kerning();

	float Scale();

	FontRun Brush();

	bool IsBold();

	bool HasGlyph(int codePoint);

	SizeF MeasureText(ReadOnlyBuffer<char> text);

	float GetAdvance(int glyph);
}
