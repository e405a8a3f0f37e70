/*
 * Measures text in pixels for a font and splits text so that a part fits a given pixel width,
 * caching each result in one of two hashtables. Every width query ends in MeasureWidthCore, which
 * picks a font family that can show the text, measures it in points and converts it to pixels at
 * the screen DPI read by the constructor. WrapLine measures prefixes repeatedly to find a
 * two-piece split. WrapLineAround first splits the text near its visual centre and then wraps each
 * half with WrapLine. Dispose drops both caches, so no measuring call may follow it.
 */
using System;
using System.Collections;

sealed class TextMeasurer : IDisposable
{
	[Tracked]
	private FontSpec defaultFont;
	private string name;
	/// <summary>
	/// Starts at 96, but the constructor replaces it with the screen DPI, and every
	/// points-to-pixels conversion here uses it.
	/// </summary>
	private int dpi = 96;
	/// <summary>
	/// Maps a key of font, text, measuring mode and alignment to an int pixel width.
	/// </summary>
	private Hashtable widthCache = new Hashtable();
	/// <summary>
	/// Maps a key of font, text, width and alignment to the string array built by WrapLine or
	/// WrapLineAround; every hit returns the same array object.
	/// </summary>
	private Hashtable wrapCache = new Hashtable();
	
	internal TextMeasurer(Workbook workbook)
	{
		defaultFont = workbook.GetWorksheets().GetDefaultFont();
		dpi = UnitConverter3.GetScreenDpi();
	}
	
	internal TextMeasurer(Workbook workbook, string name) : this(workbook)
	{
		this.name = name;
	}
	
	/// <summary>
	/// Takes the GetTextWidth path of MeasureWidthCore, while the CellFormat7 overload named
	/// MeasureWidth2 takes the MeasureTextWidth path.
	/// </summary>
	internal int MeasureWidth(CellFormat7 format, string text)
	{
		return MeasureWidth2(format.GetFont(), text);
	}
	
	internal int MeasureWidth2(CellFormat7 format, string text)
	{
		return MeasureWidth(format.GetFont(), text);
	}
	
	internal int MeasureWidth(FontSpec font, string text)
	{
		return MeasureWidthCore(font, text, false);
	}
	
	internal int MeasureWidth2(FontSpec font, string text)
	{
		return MeasureWidthCore(font, text, true);
	}
	
	/// <summary>
	/// useTextWidth chooses between the metrics' GetTextWidth and MeasureTextWidth and is part of
	/// the cache key, so the two modes never share entries.
	/// </summary>
	private int MeasureWidthCore(FontSpec font, string text, bool useTextWidth)
	{
		if (text == null || text.Length == 0)
		{
			return 0;
		}
		
		// The key uses the text before characters are stripped and the font before a null is
		// replaced by the default, so a null font gets entries of its own.
		ResourceKey2 key = new ResourceKey2(font, text, useTextWidth ? 1 : 0, Alignment8.Left);
		object cached = widthCache[key];
		if (cached != null)
		{
			return (int)cached;
		}
		
		text = text.Replace(StringPool.Lookup(-187874468), string.Empty).Replace(StringPool.Lookup(-187874521), string.Empty);
		if (font == null)
		{
			font = defaultFont;
		}
		
		FontProvider provider = FontCatalog2.GetProvider();
		string familyName = font.GetName();
		// When the requested family cannot render the text, another family is resolved for it; the
		// style and size stay the same.
		if (!provider.SupportsText(font.GetName(), font.GetStyle(), text))
		{
			familyName = ExportHelper.ResolveFontFamily(text, familyName, font.GetStyle());
		}
		
		TextMeasurer4 metrics = provider.GetFontByName(familyName, font.GetStyle(), false);
		float width;
		if (useTextWidth)
		{
			width = metrics.GetTextWidth(text, (float)font.GetSize());
		}
		else
		{
			width = metrics.MeasureTextWidth(text, (float)font.GetSize());
		}
		
		int result = StyleFormatter.PointsToPixels(dpi, (double)width);
		widthCache[key] = result;
		return result;
	}
	
	/// <summary>
	/// Returns the pixels left after the first count characters, less a 4-pixel margin; width 100
	/// and a 90-pixel prefix give 6.
	/// </summary>
	private int GetRemainingWidth(FontSpec font, string text, int width, int count)
	{
		string part = text.Substring(0, count);
		int partWidth = MeasureWidth2(font, part);
		return width - partWidth - 4;
	}
	
	/// <summary>
	/// Returns two pieces: the part that fits width and the rest, or the whole text with null when
	/// no split is made. The number of fitting characters is estimated from the average character
	/// width and then corrected one character at a time.
	/// </summary>
	internal string[] WrapLine(FontSpec font, string text, int width, Alignment8 alignment)
	{
		ResourceKey2 key = new ResourceKey2(font, text, width, alignment);
		object cached = wrapCache[key];
		if (cached != null)
		{
			return (string[])cached;
		}
		
		int count;
		int textWidth = MeasureWidth2(font, text);
		// Text narrower than width gets -1 and text of exactly width gets 0; both fall through to
		// the unsplit result.
		if (textWidth < width)
		{
			count = -1;
		}
		else if (textWidth == width)
		{
			count = 0;
		}
		else
		{
			int length = text.Length;
			// Example: 20 characters measuring 200 pixels give 10 pixels per character, so a width
			// of 100 estimates 10 characters.
			float charWidth = (float)textWidth / (float)length;
			// For very wide text, the measured width of a fixed pooled sample string replaces the
			// average as the per-character estimate.
			if (textWidth > 1600)
			{
				charWidth = MeasureWidth2(font, StringPool.Lookup(-187874514));
			}
			
			count = (int)(width / charWidth);
			if (count > length)
			{
				count = length;
			}
			
			int remaining = GetRemainingWidth(font, text, width, count);
			// Only estimates that are off by more than one character's width are refined.
			if (Math.Abs(remaining) > charWidth)
			{
				if (remaining > 0)
				{
					// Grows the prefix until no space remains, then steps back one. The loop
					// cannot pass the end of the text, because the full text is wider than width
					// and leaves a negative remainder.
					while (remaining > 0)
					{
						count++;
						remaining = GetRemainingWidth(font, text, width, count);
					}
					count--;
				}
				else
				{
					// Shrinks the prefix until it fits or no characters remain.
					while (remaining < 0 && count > 0)
					{
						count--;
						remaining = GetRemainingWidth(font, text, width, count);
					}
				}
			}
		}
		
		string[] lines;
		if (count > 0 && count < text.Length)
		{
			// Right alignment keeps the same number of characters but takes them from the end:
			// with 20 characters and a count of 8, the split is at 12, giving the last 8 and then
			// the first 12.
			if (alignment == Alignment8.Right)
			{
				count = text.Length - count;
				lines = new string[] { text.Substring(count), text.Substring(0, count) };
			}
			else
			{
				lines = new string[] { text.Substring(0, count), text.Substring(count) };
			}
		}
		else
		{
			lines = new string[] { text, null };
		}
		
		wrapCache[key] = lines;
		return lines;
	}
	
	/// <summary>
	/// Splits text into before, middle and after pieces around a centred span, where the parts that
	/// do not fit the space on each side spill into before or after. A rightSpace of -1 means the
	/// right half is not wrapped and is appended whole to the middle.
	/// </summary>
	internal string[] WrapLineAround(FontSpec font, string text, int width, int leftSpace, int rightSpace)
	{
		// The three sizes are packed into one integer and also appended to the text to form the
		// cache key, so different sizes do not collide.
		ResourceKey2 key = new ResourceKey2(font, text + "\0" + leftSpace + "," + width + "," + rightSpace, leftSpace * 100 + width * 10 + rightSpace, Alignment8.Center);
		object cached = wrapCache[key];
		if (cached != null)
		{
			return (string[])cached;
		}
		
		string[] lines;
		int totalWidth = MeasureWidth2(font, text);
		// Text narrower than width plus twice the smaller side space is returned whole as the
		// middle piece.
		if (totalWidth < width + 2 * Math.Min(leftSpace, rightSpace))
		{
			lines = new string[] { null, text, null };
			wrapCache[key] = lines;
			return lines;
		}
		
		double halfWidth = totalWidth / 2d;
		string firstHalf = text.Substring(0, text.Length / 2);
		int firstHalfWidth = MeasureWidth2(font, firstHalf);
		int leftWidth = firstHalfWidth;
		double bestDifference = Math.Abs(halfWidth - firstHalfWidth);
		// The split starts at the middle character and moves forward, then backward, one visible
		// character at a time while the left part's width keeps getting closer to half the total.
		int split = text.Length / 2;
		
		int current = firstHalfWidth;
		for (int i = split; i < text.Length; i++)
		{
			// Zero-width characters are skipped without being measured and never count as a step.
			if (!IsZeroWidth(text[i]))
			{
				current += MeasureWidth2(font, text[i].ToString());
				double difference = Math.Abs(current - halfWidth);
				if (difference >= bestDifference)
				{
					break;
				}
				split = i + 1;
				bestDifference = difference;
				leftWidth = current;
			}
		}
		
		current = firstHalfWidth;
		for (int i = split - 1; i >= 0; i--)
		{
			if (!IsZeroWidth(text[i]))
			{
				current -= MeasureWidth2(font, text[i].ToString());
				double difference = Math.Abs(current - halfWidth);
				if (difference >= bestDifference)
				{
					break;
				}
				split = i;
				bestDifference = difference;
				leftWidth = current;
			}
		}
		
		string leftText = text.Substring(0, split);
		string rightText = text.Substring(split);
		// This is how much wider the right part is than the left: a total of 120 with a left part
		// of 50 gives 20, which is taken from leftSpace and added to rightSpace.
		int excess = totalWidth - leftWidth * 2;
		leftSpace -= excess;
		if (rightSpace != -1)
		{
			rightSpace += excess;
		}
		leftSpace = Math.Max(leftSpace, 0);
		
		// The left part is wrapped right-aligned, so its end next to the centre stays in the
		// middle and its start spills into before. The right part is wrapped left-aligned, so its
		// start joins the middle and the rest goes to after.
		string[] leftLines = string.IsNullOrEmpty(leftText) ? null : WrapLine(font, leftText, leftSpace + width / 2, Alignment8.Right);
		string[] rightLines = rightSpace == -1 || string.IsNullOrEmpty(rightText) ? null : WrapLine(font, rightText, rightSpace + width / 2, Alignment8.Left);
		
		string before = null;
		string middle = null;
		string after = null;
		if (leftLines != null)
		{
			middle = leftLines[0];
			before = leftLines[1];
		}
		if (rightLines != null)
		{
			middle += rightLines[0];
			after = rightLines[1];
		}
		if (rightSpace == -1)
		{
			middle += rightText;
		}
		
		lines = new string[] { before, middle, after };
		wrapCache[key] = lines;
		return lines;
	}
	
	private bool IsZeroWidth(char c)
	{
		// Matches U+200B zero width space and U+200C zero width non-joiner.
		return c == '\u200B' || c == '\u200C';
	}
	
	internal int MeasureIndent(CellFormat7 format)
	{
		// Zero indent returns without measuring; otherwise the width of a pooled sample string is
		// multiplied by the indent level.
		if (format.GetIndent() == 0)
		{
			return 0;
		}
		
		return MeasureWidth(format, StringPool.Lookup(-187874506)) * format.GetIndent();
	}
	
	internal float MeasureDigitWidth(FontSpec font)
	{
		TextMeasurer4 metrics = FontCatalog2.GetProvider().GetFontByName(font.GetName(), font.GetStyle(), false);
		float total = 0f;
		// Codes 48 to 57 are the characters 0 to 9.
		for (int digit = 48; digit < 58; digit++)
		{
			total += metrics.GetGlyphWidthInPoints(digit, (float)font.GetSize());
		}
		
		// Returns half the average digit width plus one: digits totalling 60 average 6, a quarter
		// of that is 1.5, and the result is 4.
		float quarter = total / 10f / 4f;
		return 2f * quarter + 1f;
	}
	
	internal int ToPixels(double points)
	{
		// Truncates toward zero; at 96 DPI, 12 points give 16 pixels.
		return (int)(points * dpi / 72d);
	}
	
	internal double ToPoints(int pixels)
	{
		// Not rounded, so at 96 DPI 16 pixels give 12 points and 15 pixels give 11.25.
		return pixels * 72d / dpi;
	}
	
	public void Close()
	{
		Dispose();
	}
	
	public void Dispose()
	{
		// With the caches nulled, any later measuring or wrapping call throws.
		wrapCache = null;
		widthCache = null;
	}
}
