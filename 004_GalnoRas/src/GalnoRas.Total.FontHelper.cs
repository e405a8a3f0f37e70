/*
 * Compares watermark fonts and builds one from separate style switches.
 */
using System;

internal static class FontHelper
{
	public static bool AreFontsEqual(GalnoRas.Watermark.Watermarks.Font first, GalnoRas.Watermark.Watermarks.Font second)
	{
		// The family check is skipped when the first font's family is "Themed", so the test is not
		// symmetric: a themed first font matches any family with the same size and style.
		return (first.FamilyName.Equals(second.FamilyName) || first.FamilyName.Equals("Themed")) && first.Size.Equals(second.Size) && first.Style.Equals(second.Style);
	}

	public static GalnoRas.Watermark.Watermarks.Font CreateFont(string familyName, float size, bool bold, bool italic, bool underline, bool strikeout)
	{
		// The flags are packed as bits, with bold 1, italic 2, underline 4 and strikeout 8; e.g.
		// bold plus underline gives 5.
		int num = (bold ? 1 : 0) | (italic ? 2 : 0) | (underline ? 4 : 0) | (strikeout ? 8 : 0);
		return new GalnoRas.Watermark.Watermarks.Font(familyName, size, (GalnoRas.Watermark.Watermarks.FontStyle)num);
	}
}
