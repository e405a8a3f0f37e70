/*
 * Holds a kerning adjustment together with coverage sets for the current glyph and the next glyph:
 * sorted glyph-code lists and Unicode ranges. Its private fields are serialized to JSON. A glyph
 * counts as covered if a binary search finds its code, or else if its character falls within one
 * of the ranges.
 */
using Newtonsoft.Json;
using System;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GlyphCoverage
{
	[JsonProperty]
	private UnicodeRange[] unicodeRanges;

	[JsonProperty]
	private UnicodeRange[] nextUnicodeRanges;

	[JsonProperty]
	private int[] glyphCodes;

	[JsonProperty]
	private int[] nextGlyphCodes;

	[JsonProperty]
	private float kerningAdjust;

	internal GlyphCoverage(int[] glyphCodes, int[] nextGlyphCodes, UnicodeRange[] unicodeRanges, UnicodeRange[] nextUnicodeRanges, float kerningAdjust)
	{
		this.glyphCodes = glyphCodes;
		this.nextGlyphCodes = nextGlyphCodes;
		this.unicodeRanges = unicodeRanges;
		this.nextUnicodeRanges = nextUnicodeRanges;
		this.kerningAdjust = kerningAdjust;
		// The BinarySearch calls below require sorted arrays. The arrays are sorted in place, so
		// the caller's arrays are reordered as well.
		if (glyphCodes != null)
		{
			Array.Sort(this.glyphCodes);
		}
		if (nextGlyphCodes != null)
		{
			Array.Sort(this.nextGlyphCodes);
		}
	}

	internal float GetKerningAdjust()
	{
		return kerningAdjust;
	}

	internal bool ContainsGlyph(int glyphCode, string text)
	{
		if (glyphCodes != null && Array.BinarySearch(glyphCodes, glyphCode) >= 0)
		{
			return true;
		}
		// Only the first UTF-16 char of text is tested against the ranges, and empty text counts
		// as not covered unless the glyph code matched.
		if (text.Length < 1)
		{
			return false;
		}
		char c = text[0];
		int i = 0;
		for (; i < unicodeRanges.Length; i++)
		{
			if (unicodeRanges[i].ContainsCodePoint(c))
			{
				return true;
			}
		}
		return false;
	}

	internal bool ContainsGlyph(int glyphCode, char text)
	{
		if (glyphCodes != null && Array.BinarySearch(glyphCodes, glyphCode) >= 0)
		{
			return true;
		}
		int i = 0;
		while (i < unicodeRanges.Length)
		{
			if (!unicodeRanges[i].ContainsCodePoint(text))
			{
				i++;
				continue;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same test as ContainsGlyph, but against the next-glyph codes and ranges.
	/// </summary>
	internal bool ContainsNextGlyph(int nextGlyphCode, string nextText)
	{
		if (nextGlyphCodes != null && Array.BinarySearch(nextGlyphCodes, nextGlyphCode) >= 0)
		{
			return true;
		}
		if (nextText.Length < 1)
		{
			return false;
		}
		char c = nextText[0];
		int i = 0;
		for (; i < nextUnicodeRanges.Length; i++)
		{
			if (nextUnicodeRanges[i].ContainsCodePoint(c))
			{
				return true;
			}
		}
		return false;
	}

	internal bool ContainsNextGlyph(int nextGlyphCode, char nextText)
	{
		if (nextGlyphCodes != null && Array.BinarySearch(nextGlyphCodes, nextGlyphCode) >= 0)
		{
			return true;
		}
		int i = 0;
		while (i < nextUnicodeRanges.Length)
		{
			if (!nextUnicodeRanges[i].ContainsCodePoint(nextText))
			{
				i++;
				continue;
			}
			return true;
		}
		return false;
	}
}
