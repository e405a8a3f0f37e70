/*
 * Draws and measures text on a Canvas inside a cell rectangle in three layouts: horizontal,
 * rotated (by exactly 90 degrees or by any other angle) and stacked vertical columns of single
 * characters. DrawTextInBounds and MeasureTextBoundsF branch the same way, first on verticalMode
 * and then on the absolute rotation, so a measured size follows the layout that drawing produces.
 * MeasureRotatedTextSizeF repeats the rotation branch with typographic measuring, and
 * ToStringAlignment supplies the alignment mapping that both drawing and measuring use. After the
 * text helpers, CompressedEntryStream opens a packet's data through the decoder its compression
 * method selects. PrimeGenerator2 draws random big numbers that must reach a minimum weight and
 * computes a modular power.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Holds only static helpers and keeps no state between calls; each method builds its own
/// StringFormat and brush objects and disposes them itself.
/// </summary>
internal struct TextLayoutHelper
{
	/// <summary>
	/// Converts the integer rectangle to a float rectangle and draws through DrawTextInBounds.
	/// </summary>
	public static void DrawTextRectangle(Canvas canvas, System.Drawing.Rectangle bounds, string text, int rotation, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontal, TextAlignment2 vertical, int verticalMode, TextDirection2 direction)
	{
		System.Drawing.RectangleF rectangle = new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		DrawTextInBounds(canvas, rectangle, text, rotation, font, color, horizontal, vertical, verticalMode, direction);
	}

	/// <summary>
	/// Picks the layout from the arguments: a nonzero verticalMode ignores rotation and both
	/// alignments, |rotation| of 90 wraps inside the swapped cell, and any other nonzero angle
	/// draws a single unwrapped line centred on the cell.
	/// </summary>
	public static void DrawTextInBounds(Canvas canvas, System.Drawing.RectangleF bounds, string text, int rotation, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontal, TextAlignment2 vertical, int verticalMode, TextDirection2 direction)
	{
		System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
		stringFormat.Alignment = ToStringAlignment(horizontal);
		stringFormat.LineAlignment = ToStringAlignment(vertical);
		// The early return has to dispose the format itself, because the Dispose call at the end
		// of the method is skipped on this path.
		if (verticalMode != 0)
		{
			DrawWrappedText(canvas, text, font, color, bounds.X, bounds.Y, bounds.Width, bounds.Height, verticalMode, direction);
			stringFormat.Dispose();
			return;
		}
		// The branch uses the absolute angle, but RotateTransform below receives -rotation, so 90
		// and -90 share one branch and still turn in opposite directions.
		switch (System.Math.Abs(rotation))
		{
		case 0:
		{
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
				canvas.DrawString(text, font, brush, bounds, stringFormat);
			break;
		}
		case 90:
		{
			System.Drawing.Drawing2D.GraphicsState gstate = canvas.Save();
			// Moves the origin to the cell centre so that the rotation pivots there; Save above
			// lets Restore undo both transforms afterwards.
			canvas.TranslateTransform(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
			canvas.RotateTransform(-rotation);
			// Builds the layout box in the rotated frame with width and height swapped and centred
			// on the origin, so lines wrap along the cell's height. For a 100x20 cell the box is
			// (-10, -50, 20, 100).
			bounds = new System.Drawing.RectangleF((0f - bounds.Height) / 2f, (0f - bounds.Width) / 2f, bounds.Height, bounds.Width);
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
				canvas.DrawString(text, font, brush, bounds, stringFormat);
			canvas.Restore(gstate);
			break;
		}
		default:
		{
			System.Drawing.Drawing2D.GraphicsState gstate = canvas.Save();
			// The cell diagonal caps the measuring width. A 30x40 cell gives 50, and with NoWrap
			// the text stays on one line.
			double diagonal = System.Math.Sqrt(System.Math.Pow(bounds.Width, 2.0) + System.Math.Pow(bounds.Height, 2.0));
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			System.Drawing.SizeF size = canvas.MeasureString(text, font, (int)diagonal, stringFormat);
			canvas.TranslateTransform(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
			canvas.RotateTransform(-rotation);
			// The box is exactly the measured text size, centred on the pivot, so the text is
			// centred at any angle and can extend past the cell edges.
			System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF((0f - size.Width) / 2f, (0f - size.Height) / 2f, size.Width, size.Height);
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
				canvas.DrawString(text, font, brush, rectangleF, stringFormat);
			canvas.Restore(gstate);
			break;
		}
		}
		stringFormat.Dispose();
	}

	/// <summary>
	/// Converts the integer bounds to floats and measures through MeasureTextBoundsF.
	/// </summary>
	public static System.Drawing.Size MeasureTextBounds(Canvas canvas, string text, int rotation, System.Drawing.Font font, System.Drawing.Size bounds, TextAlignment2 horizontal, TextAlignment2 vertical, int verticalMode, bool typographic)
	{
		System.Drawing.SizeF size = new System.Drawing.SizeF(bounds.Width, bounds.Height);
		return MeasureTextBoundsF(canvas, text, rotation, font, size, horizontal, vertical, verticalMode, typographic);
	}

	/// <summary>
	/// Returns the integer size that DrawTextInBounds would occupy for the same arguments. It
	/// branches on verticalMode and then on |rotation|, and the vertical loop below simulates
	/// DrawWrappedText's column breaking without drawing anything.
	/// </summary>
	public static System.Drawing.Size MeasureTextBoundsF(Canvas canvas, string text, int rotation, System.Drawing.Font font, System.Drawing.SizeF bounds, TextAlignment2 horizontal, TextAlignment2 vertical, int verticalMode, bool typographic)
	{
		// When the text ends with one pooled string, a second pooled string is appended.
		// MeasureAlignedSize tests for that same appended string when it decides whether to count
		// trailing spaces.
		if (text.EndsWith(StringPool.Lookup(-187721542)))
		{
			text += StringPool.Lookup(-187746057);
		}
		if (verticalMode == 0)
		{
			switch (System.Math.Abs(rotation))
			{
			case 0:
				return MeasureAlignedSize(canvas, text, font, bounds, horizontal, vertical);
			case 90:
			{
				// Measures inside the swapped box and then swaps the result back. The box width is
				// truncated and raised by one: a height of 20.5 gives a width of 21.
				System.Drawing.Size swapped = MeasureAlignedSize(canvas, text, font, new System.Drawing.SizeF((int)bounds.Height + 1, (int)bounds.Width), horizontal, vertical);
				return new System.Drawing.Size(swapped.Height, swapped.Width);
			}
			default:
			{
				System.Drawing.StringFormat typographicFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
				// Empty text skips measuring and yields a zero size, which FitRotatedSize turns
				// into 0x0.
				System.Drawing.SizeF rotatedSize = ((!string.IsNullOrEmpty(text)) ? ExportHelper.MeasureTextSizeWithFormat(canvas, typographic, text, font, typographicFormat) : System.Drawing.SizeF.Empty);
				typographicFormat.Dispose();
				return FitRotatedSize(rotatedSize, bounds, System.Math.Abs(rotation));
			}
			}
		}
		// Vertical layout: characters fill a column from the top, and a new column starts when the
		// next character would pass bounds.Height. totalWidth sums the column widths and maxHeight
		// keeps the tallest column.
		float columnHeight = 0f;
		float columnCount = 0f;
		float columnWidth = 0f;
		float totalWidth = 0f;
		float maxHeight = 0f;
		int charsInColumn = 0;
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '\n')
			{
				// A newline closes the column. The width it adds is that of the text's first
				// non-newline character, not the widest character in the column, and an empty
				// column still counts one line of height.
				System.Drawing.SizeF lineSize = ExportHelper.ToSizeF(MeasureTextSize(canvas, FirstVisibleChar(text), font));
				if (columnHeight == 0f)
				{
					columnHeight = lineSize.Height;
				}
				if (columnHeight > maxHeight)
				{
					maxHeight = columnHeight;
				}
				totalWidth += lineSize.Width;
				columnHeight = 0f;
				columnWidth = 0f;
				columnCount += 1f;
				continue;
			}
			System.Drawing.SizeF unboundedSize = MeasureTextUnbounded(canvas, text[i].ToString(), font);
			System.Drawing.SizeF charSize = ExportHelper.ToSizeF(MeasureTextSize(canvas, text[i].ToString(), font));
			// Rotated characters, and in mode 2 every character not classed as upright, have their
			// size turned sideways. Upright characters keep their width and use 95% of their
			// unbounded height.
			if (CharClassifier.IsRotated(text[i]) || (verticalMode == 2 && !CharClassifier.IsUpright(text[i])))
			{
				charSize = new System.Drawing.SizeF(charSize.Height, unboundedSize.Width);
			}
			else
			{
				charSize.Height = unboundedSize.Height * 0.95f;
			}
			if (charSize.Width > columnWidth)
			{
				columnWidth = charSize.Width;
			}
			// The first character of a column is always accepted, even when it is taller than
			// bounds.Height; otherwise the i-- retry below would repeat forever.
			if (columnHeight + charSize.Height <= bounds.Height || charsInColumn == 0)
			{
				columnHeight += charSize.Height;
				// While still in the first column, maxHeight grows with each character. Later
				// columns only compete with it when they close.
				if (columnCount == 0f)
				{
					maxHeight += charSize.Height;
				}
				// No later break adds the last column, so its width is added here.
				if (i == text.Length - 1)
				{
					if (columnHeight + charSize.Height > maxHeight)
					{
						maxHeight = columnHeight + charSize.Height;
					}
					totalWidth += columnWidth;
				}
				charsInColumn++;
				continue;
			}
			// The column is full: record its height and width, reset the counters, and step i back
			// so that the same character opens the next column.
			if (columnHeight > maxHeight)
			{
				maxHeight = columnHeight;
			}
			totalWidth += columnWidth;
			columnHeight = 0f;
			columnWidth = 0f;
			columnCount += 1f;
			i--;
			charsInColumn = 0;
		}
		return new System.Drawing.Size(ExportHelper.CeilingToInt(totalWidth), ExportHelper.CeilingToInt(maxHeight));
	}

	/// <summary>
	/// Returns the first character that is not '\n' as a string, or a pooled fallback when the text
	/// is empty or holds only newlines. Both vertical layouts use it as the sample that sizes a
	/// newline's column.
	/// </summary>
	private static string FirstVisibleChar(string text)
	{
		int index = 0;
		string result;
		while (true)
		{
			if (index < text.Length)
			{
				if (text[index] != '\n')
				{
					result = text[index].ToString();
					break;
				}
				index++;
				continue;
			}
			result = StringPool.Lookup(-187829861);
			break;
		}
		return result;
	}

	/// <summary>
	/// Measures wrapped text inside layoutArea with the given alignments. Empty text, or an
	/// exception thrown by MeasureString, leaves the size at 0x0.
	/// </summary>
	private static System.Drawing.Size MeasureAlignedSize(Canvas canvas, string text, System.Drawing.Font font, System.Drawing.SizeF layoutArea, TextAlignment2 horizontal, TextAlignment2 vertical)
	{
		StringFormat stringFormat = new StringFormat();
		// Trailing spaces are measured only when the text ends with the pooled string and that
		// string repeats fewer than 20 times at the end.
		if (text.EndsWith(StringPool.Lookup(-187746057)) && CountTrailingPadding(text) < 20)
		{
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		}
		stringFormat.Alignment = ToStringAlignment(horizontal);
		stringFormat.LineAlignment = ToStringAlignment(vertical);
		System.Drawing.SizeF size = System.Drawing.SizeF.Empty;
		try
		{
			if (!string.IsNullOrEmpty(text))
			{
				System.Drawing.SizeF measured = canvas.MeasureString(text, font, layoutArea, stringFormat);
				size = measured;
			}
		}
		catch
		{
		}
		stringFormat.Dispose();
		int width = ExportHelper.CeilingToInt(size.Width);
		int height = ExportHelper.CeilingToInt(size.Height);
		return new System.Drawing.Size(width, height);
	}

	/// <summary>
	/// Counts trailing matches of the pooled string, trimming one character on each pass.
	/// </summary>
	private static int CountTrailingPadding(string text)
	{
		int count = 0;
		string remaining = text;
		while (remaining.EndsWith(StringPool.Lookup(-187746057)))
		{
			remaining = remaining.Substring(0, remaining.Length - 1);
			count++;
		}
		return count;
	}

	/// <summary>
	/// Computes the bounding box of a size turned by (rotation mod 90) degrees and scales it down,
	/// keeping its proportions, until it fits the bounds. For 100x20 at 45 degrees both sides are
	/// about 84.85; with 60x200 bounds the width limit scales the box to 60x60, which already fits
	/// the height.
	/// </summary>
	private static System.Drawing.Size FitRotatedSize(System.Drawing.SizeF size, System.Drawing.SizeF bounds, int rotation)
	{
		double angle = (double)System.Math.Abs(rotation % 90) / 180.0 * 3.1415926535897931;
		double width = (double)size.Width * System.Math.Cos(angle) + (double)size.Height * System.Math.Sin(angle);
		double height = (double)size.Width * System.Math.Sin(angle) + (double)size.Height * System.Math.Cos(angle);
		if (width > (double)bounds.Width)
		{
			height = (double)bounds.Width * height / width;
			width = bounds.Width;
		}
		if (height > (double)bounds.Height)
		{
			width = (double)bounds.Height * width / height;
			height = bounds.Height;
		}
		return new System.Drawing.Size(ExportHelper.CeilingToInt(width), ExportHelper.CeilingToInt(height));
	}

	/// <summary>
	/// Measures with the default format and no layout limit, rounding each side through
	/// CeilingToInt.
	/// </summary>
	internal static System.Drawing.Size MeasureTextSize(Canvas canvas, string text, System.Drawing.Font font)
	{
		System.Drawing.SizeF sizeF = canvas.MeasureString(text, font);
		int width = ExportHelper.CeilingToInt(sizeF.Width);
		int height = ExportHelper.CeilingToInt(sizeF.Height);
		return new System.Drawing.Size(width, height);
	}

	/// <summary>
	/// Converts the integer bounds to floats and measures through MeasureRotatedTextSizeF.
	/// </summary>
	public static System.Drawing.Size MeasureRotatedTextSize(Canvas canvas, string text, int rotation, System.Drawing.Font font, System.Drawing.Size bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool typographic)
	{
		System.Drawing.SizeF boundsF = new System.Drawing.SizeF(bounds.Width, bounds.Height);
		return MeasureRotatedTextSizeF(canvas, text, rotation, font, boundsF, horizontal, vertical, typographic);
	}

	/// <summary>
	/// Mirrors the non-vertical branches of MeasureTextBoundsF with typographic measuring. The
	/// 90-degree case here does not add one to the swapped width.
	/// </summary>
	public static System.Drawing.Size MeasureRotatedTextSizeF(Canvas canvas, string text, int rotation, System.Drawing.Font font, System.Drawing.SizeF bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool typographic)
	{
		switch (System.Math.Abs(rotation))
		{
		case 0:
			return MeasureTypographicSize(canvas, text, font, bounds, horizontal, vertical, typographic);
		case 90:
		{
			System.Drawing.Size swapped = MeasureTypographicSize(canvas, text, font, new System.Drawing.SizeF((int)bounds.Height, (int)bounds.Width), horizontal, vertical, typographic);
			return new System.Drawing.Size(swapped.Height, swapped.Width);
		}
		default:
		{
			System.Drawing.SizeF measured = ExportHelper.MeasureTextSize(canvas, typographic, text, font);
			return FitRotatedSize(measured, bounds, System.Math.Abs(rotation));
		}
		}
	}

	/// <summary>
	/// Measures with GenericTypographic spacing plus trailing spaces and the given alignments,
	/// going through ExportHelper's font-fallback measuring.
	/// </summary>
	private static System.Drawing.Size MeasureTypographicSize(Canvas canvas, string text, System.Drawing.Font font, System.Drawing.SizeF layoutArea, TextAlignment2 horizontal, TextAlignment2 vertical, bool typographic)
	{
		StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		stringFormat.Alignment = ToStringAlignment(horizontal);
		stringFormat.LineAlignment = ToStringAlignment(vertical);
		System.Drawing.SizeF sizeF = ExportHelper.MeasureTextWithFontFallback(canvas, true, text, font, layoutArea, stringFormat);
		stringFormat.Dispose();
		int width = ExportHelper.CeilingToInt(sizeF.Width);
		int height = ExportHelper.CeilingToInt(sizeF.Height);
		return new System.Drawing.Size(width, height);
	}

	/// <summary>
	/// A width of int.MaxValue keeps the text from wrapping. The sides are rounded to whole numbers
	/// but returned as a SizeF; both vertical layouts call this once per character.
	/// </summary>
	public static System.Drawing.SizeF MeasureTextUnbounded(Canvas canvas, string text, System.Drawing.Font font)
	{
		StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		System.Drawing.SizeF sizeF = canvas.MeasureString(text, font, 2147483647, stringFormat);
		stringFormat.Dispose();
		int width = ExportHelper.CeilingToInt(sizeF.Width);
		int height = ExportHelper.CeilingToInt(sizeF.Height);
		return new System.Drawing.SizeF(width, height);
	}

	private static System.Drawing.SizeF MeasureInkSize(Canvas canvas, string text, System.Drawing.Font font, System.Drawing.Size layoutArea)
	{
		System.Drawing.SizeF size = new System.Drawing.SizeF(layoutArea.Width, layoutArea.Height);
		return MeasureInkSize(canvas, text, font, size);
	}

	/// <summary>
	/// Estimates the width that actually carries ink. Empty or null text returns zero width and one
	/// font height. Most text is drawn into a narrow bitmap and scanned for its rightmost inked
	/// column; text matching only the second pattern is measured instead by comparing it with and
	/// without marker strings around it.
	/// </summary>
	private static System.Drawing.SizeF MeasureInkSize(Canvas canvas, string text, System.Drawing.Font font, System.Drawing.SizeF layoutArea)
	{
		layoutArea = new System.Drawing.SizeF(layoutArea.Width, layoutArea.Height);
		int fontHeight = ExportHelper.CeilingToInt(canvas.GetMetrics().GetFontHeight(font));
		if (text == null || text.Length == 0)
		{
			return new System.Drawing.SizeF(0f, fontHeight);
		}
		Regex regex = new Regex(StringPool.Lookup(-187705509));
		Regex regex2 = new Regex(StringPool.Lookup(-188065760));
		// When the whole text fails the second pattern but its last character matches it, a pooled
		// string is appended first.
		if (!regex2.IsMatch(text) && regex2.IsMatch(text.Substring(-1 + text.Length)))
		{
			text += StringPool.Lookup(-187699752);
		}
		if (!regex.IsMatch(text) && regex2.IsMatch(text))
		{
			StringFormat stringFormat = new StringFormat
			{
				FormatFlags = StringFormatFlags.MeasureTrailingSpaces
			};
			System.Drawing.SizeF measured = canvas.MeasureString(text, font, new System.Drawing.PointF(0f, 0f), stringFormat);
			stringFormat.Dispose();
			// A height above 1.5 font heights means several lines, and that measured size is
			// returned as is.
			if (measured.Height > (float)fontHeight * 1.5f)
			{
				return measured;
			}
			string marker = StringPool.Lookup(-188065743);
			string wrapped = marker + text + marker;
			System.Drawing.SizeF unlimited = new System.Drawing.SizeF(2.1474836E+09f, 2.1474836E+09f);
			System.Drawing.SizeF markerSize = MeasureInkSize(canvas, marker, font, unlimited);
			System.Drawing.SizeF wrappedSize = MeasureInkSize(canvas, wrapped, font, unlimited);
			// Subtracts the two markers' own width from the wrapped measurement. With fontHeight
			// 15, a wrapped width of 50 and a marker width of 10, the result is 30; a result that
			// is not positive falls back to fontHeight / 5, which is 3.
			return new System.Drawing.SizeF((wrappedSize.Width - 2f * markerSize.Width > 0f) ? (wrappedSize.Width - 2f * markerSize.Width) : ((float)fontHeight / 5f), measured.Height);
		}
		StringFormat typographic = new StringFormat(StringFormat.GenericTypographic);
		typographic.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		System.Drawing.SizeF textSize = canvas.MeasureString(text, font, layoutArea, typographic);
		bool appended = false;
		// A single line gets a pooled string appended and one font height of extra room, then is
		// measured again; the appended flag switches the scan below to a single row.
		if ((double)textSize.Height < (double)fontHeight * 1.5)
		{
			text += StringPool.Lookup(-187699752);
			layoutArea.Width += fontHeight;
			textSize = canvas.MeasureString(text, font, layoutArea, typographic);
			appended = true;
		}
		int bitmapHeight = ExportHelper.CeilingToInt(textSize.Height);
		if (bitmapHeight < 1 || textSize.Width < 1f)
		{
			typographic.Dispose();
			return textSize;
		}
		// The bitmap needs to cover only the right end of the text: 10% of its width, but at least
		// 10 pixels. A 200-pixel line gives a 20-pixel bitmap.
		int bitmapWidth = (int)(textSize.Width * 0.1);
		if (bitmapWidth < 10)
		{
			bitmapWidth = 10;
		}
		Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight);
		global::System.Drawing.Graphics graphics = global::System.Drawing.Graphics.FromImage(bitmap);
		float inkWidth = ExportHelper.CeilingToInt(textSize.Width);
		if (!appended)
		{
			graphics.Clear(System.Drawing.Color.White);
			// The layout box starts at bitmapWidth - inkWidth, so the text's right end lands
			// inside the bitmap.
			System.Drawing.RectangleF layoutRectangle = new System.Drawing.RectangleF((float)bitmapWidth - inkWidth, 0f, inkWidth, (float)bitmapHeight);
			graphics.DrawString(text, font, System.Drawing.Brushes.Black, layoutRectangle, typographic);
			// Scans columns from the right, taking one off inkWidth for each blank one and adding
			// back the first column with a non-white pixel. With a width of 200 and three blank
			// columns, the result is 197.
			for (int i = bitmapWidth - 1; i >= 0; i += -1)
			{
				inkWidth -= 1f;
				int j = 0;
				System.Drawing.Color pixel;
				while (j < bitmapHeight)
				{
					pixel = bitmap.GetPixel(i, j);
					if (pixel.R != 255)
					{
						break;
					}
					j++;
				}
				if (j < bitmapHeight)
				{
					inkWidth += 1f;
					break;
				}
			}
		}
		else
		{
			graphics.Clear(System.Drawing.Color.White);
			graphics.DrawString(text, font, System.Drawing.Brushes.Black, (float)bitmapWidth - inkWidth, 0f, typographic);
			// Scans only the row at half the font height and stops on the first inked pixel
			// without adding it back.
			for (int i = bitmapWidth - 1; i >= 0; i += -1)
			{
				inkWidth -= 1f;
				System.Drawing.Color pixel = bitmap.GetPixel(i, fontHeight / 2);
				if (pixel.R != 255)
				{
					break;
				}
			}
		}
		if (bitmap != null)
		{
			bitmap.Dispose();
		}
		if (graphics != null)
		{
			graphics.Dispose();
		}
		typographic.Dispose();
		// A negative width, left when no ink was found and the text is narrower than the bitmap,
		// falls back to the measured width.
		if (inkWidth < 0f)
		{
			inkWidth = textSize.Width;
		}
		return new System.Drawing.SizeF(inkWidth, bitmapHeight);
	}

	/// <summary>
	/// Maps both horizontal and vertical values: Left and Top become Near, Right and Bottom become
	/// Far, and Center or any other value becomes Center.
	/// </summary>
	public static System.Drawing.StringAlignment ToStringAlignment(TextAlignment2 alignment)
	{
		if (alignment == TextAlignment2.Center)
		{
			return System.Drawing.StringAlignment.Center;
		}
		if (alignment == TextAlignment2.Left || alignment == TextAlignment2.Top)
		{
			return System.Drawing.StringAlignment.Near;
		}
		if (alignment == TextAlignment2.Bottom || alignment == TextAlignment2.Right)
		{
			return System.Drawing.StringAlignment.Far;
		}
		return System.Drawing.StringAlignment.Center;
	}

	/// <summary>
	/// Splits the text with the pooled pattern and returns the widest piece, measured with trailing
	/// spaces; when no piece has a positive width it returns 0.
	/// </summary>
	public static float MeasureLongestLine(Canvas canvas, bool useFallback, string text, System.Drawing.Font font, bool typographic)
	{
		Regex regex = new Regex(StringPool.Lookup(-188059255));
		string[] lines = regex.Split(text);
		float longest = 0f;
		for (int i = 0; i < lines.Length; i++)
		{
			System.Drawing.SizeF size = System.Drawing.SizeF.Empty;
			// The typographic choice here selects the string format passed to the measurement
			// below.
			StringFormat stringFormat = (typographic ? new StringFormat(StringFormat.GenericTypographic) : new StringFormat());
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			size = ExportHelper.MeasureTextSizeWithFormat(canvas, useFallback, lines[i], font, stringFormat);
			stringFormat.Dispose();
			if (size.Width > longest)
			{
				longest = size.Width;
			}
		}
		return longest;
	}

	/// <summary>
	/// Returns the space the default measurement adds around the ink. A full size of 58x17 and an
	/// ink size of 50x17 give 8x0.
	/// </summary>
	public static System.Drawing.SizeF MeasureTextPadding(Canvas canvas, string text, System.Drawing.Font font)
	{
		System.Drawing.Size unlimited = new System.Drawing.Size(2147483647, 2147483647);
		System.Drawing.Size fullSize = MeasureTextSize(canvas, text, font);
		System.Drawing.SizeF inkSize = MeasureInkSize(canvas, text, font, unlimited);
		return new System.Drawing.SizeF(fullSize.Width - inkSize.Width, fullSize.Height - inkSize.Height);
	}

	/// <summary>
	/// Draws characters stacked top to bottom in columns. The first column starts at the left edge,
	/// or at the right edge for RightToLeft, and later columns move inward. The current column is
	/// buffered in three parallel lists of text, size and rotation flag and flushed on a newline,
	/// on overflow or at the last character. It returns the y just below the last drawn column.
	/// </summary>
	public static float DrawWrappedText(Canvas canvas, string text, System.Drawing.Font font, System.Drawing.Color color, float left, float top, float width, float height, int verticalMode, TextDirection2 direction)
	{
		float columnX = left;
		if (direction == TextDirection2.RightToLeft)
		{
			columnX = left + width;
		}
		float cursorY = top;
		ArrayList chars = new ArrayList();
		ArrayList sizes = new ArrayList();
		ArrayList rotatedFlags = new ArrayList();
		System.Drawing.Brush brush = new System.Drawing.SolidBrush(color);
		try
		{
			float columnWidth = 0f;
			int i = 0;
			while (i < text.Length)
			{
				if (text[i] == '\n')
				{
					float totalHeight = 0f;
					int j2 = 0;
					while (j2 < chars.Count)
					{
						System.Drawing.SizeF itemSize = (System.Drawing.SizeF)sizes[j2];
						totalHeight += itemSize.Height;
						j2++;
					}
					// A newline's column is centred vertically when it is shorter than the area;
					// otherwise it starts at the top.
					cursorY = ((height <= totalHeight) ? top : (top + (height - totalHeight) / 2f));
					float centerX = columnX;
					if (direction == TextDirection2.RightToLeft)
					{
						centerX -= columnWidth / 2f;
					}
					else
					{
						centerX += columnWidth / 2f;
					}
					for (int j = 0; j < chars.Count; j += 1)
					{
						System.Drawing.SizeF itemSize = (System.Drawing.SizeF)sizes[j];
						if ((bool)rotatedFlags[j])
						{
							// A rotated character is turned 90 degrees about the centre of its
							// slot and drawn offset by half its swapped size, so that it sits
							// centred in the slot.
							System.Drawing.Drawing2D.GraphicsState gstate = canvas.Save();
							canvas.TranslateTransform(centerX, cursorY + itemSize.Height / 2f);
							canvas.RotateTransform(90f);
							canvas.DrawString((string)chars[j], font, brush, -itemSize.Height / 2f, -itemSize.Width / 2f);
							canvas.Restore(gstate);
							cursorY += itemSize.Height;
						}
						else
						{
							canvas.DrawString((string)chars[j], font, brush, centerX - itemSize.Width / 2f, cursorY);
							cursorY += itemSize.Height;
						}
					}
					// After a newline the next column moves by the width of the text's first
					// visible character, matching MeasureTextBoundsF, rather than by this column's
					// width.
					System.Drawing.SizeF lineSize = ExportHelper.ToSizeF(MeasureTextSize(canvas, FirstVisibleChar(text), font));
					if (direction == TextDirection2.RightToLeft)
					{
						columnX -= lineSize.Width;
					}
					else
					{
						columnX += lineSize.Width;
					}
					cursorY = top;
					columnWidth = 0f;
					chars.Clear();
					sizes.Clear();
					rotatedFlags.Clear();
				}
				else
				{
					// Sizing follows MeasureTextBoundsF, except that a rotated character's new
					// width here is the unbounded height set on the next lines.
					System.Drawing.SizeF unboundedSize = MeasureTextUnbounded(canvas, text[i].ToString(), font);
					System.Drawing.SizeF charSize = ExportHelper.ToSizeF(MeasureTextSize(canvas, text[i].ToString(), font));
					charSize.Height = unboundedSize.Height;
					bool rotated = false;
					if (CharClassifier.IsRotated(text[i]) || (verticalMode == 2 && !CharClassifier.IsUpright(text[i])))
					{
						rotated = true;
						charSize = new System.Drawing.SizeF(charSize.Height, unboundedSize.Width);
					}
					else
					{
						charSize.Height = unboundedSize.Height * 0.95f;
					}
					if (charSize.Width > columnWidth)
					{
						columnWidth = charSize.Width;
					}
					// Flushes on overflow or at the last character; columnWidth already includes
					// the current character, so both the centring and the column step account for
					// it.
					if (!(cursorY + charSize.Height <= top + height) || i == text.Length - 1)
					{
						bool fits = false;
						if (cursorY + charSize.Height <= top + height)
						{
							fits = true;
						}
						// The last character joins the column only when it fits; a character that
						// does not fit is left for the next column.
						if (i == text.Length - 1 && fits)
						{
							chars.Add(text[i].ToString());
							sizes.Add(charSize);
							rotatedFlags.Add(rotated);
						}
						cursorY = top;
						float centerX = columnX;
						if (direction == TextDirection2.RightToLeft)
						{
							centerX -= columnWidth / 2f;
						}
						else
						{
							centerX += columnWidth / 2f;
						}
						float totalHeight = 0f;
						for (int k = 0; k < sizes.Count; k++)
						{
							System.Drawing.SizeF itemSize = (System.Drawing.SizeF)sizes[k];
							totalHeight += itemSize.Height;
						}
						float offset = 0f;
						// Only the final column is centred vertically; columns closed by overflow
						// are drawn from the top.
						if (i == text.Length - 1 && totalHeight < height)
						{
							offset = (height - totalHeight) / 2f;
						}
						int k2 = 0;
						while (k2 < chars.Count)
						{
							System.Drawing.SizeF itemSize = (System.Drawing.SizeF)sizes[k2];
							if ((bool)rotatedFlags[k2])
							{
								System.Drawing.Drawing2D.GraphicsState state = canvas.Save();
								canvas.TranslateTransform(centerX, cursorY + itemSize.Height / 2f + offset);
								canvas.RotateTransform(90f);
								canvas.DrawString((string)chars[k2], font, brush, -itemSize.Height / 2f, -itemSize.Width / 2f);
								canvas.Restore(state);
								cursorY += itemSize.Height;
							}
							else
							{
								canvas.DrawString((string)chars[k2], font, brush, centerX - itemSize.Width / 2f, cursorY + offset);
								cursorY += itemSize.Height;
							}
							k2++;
						}
						// Steps i back so the character that did not fit opens the next column.
						// Drawing stops once that column would start beyond the area's far edge.
						if (i != text.Length - 1 || !fits)
						{
							i--;
							if (direction == TextDirection2.RightToLeft)
							{
								columnX -= columnWidth;
								if (columnX < left)
								{
									break;
								}
							}
							else
							{
								columnX += columnWidth;
								if (columnX > left + width)
								{
									break;
								}
							}
							cursorY = top;
							columnWidth = 0f;
							chars.Clear();
							sizes.Clear();
							rotatedFlags.Clear();
						}
					}
					else
					{
						// The character fits, so it is queued and the cursor is advanced; the
						// reset at flush time redraws the queued run from the top.
						cursorY += charSize.Height;
						chars.Add(text[i].ToString());
						sizes.Add(charSize);
						rotatedFlags.Add(rotated);
					}
				}
				i++;
			}
			return cursorY;
		}
		finally
		{
			((IDisposable)brush)?.Dispose();
		}
	}
}
/// <summary>
/// Reads exactly one packet in its constructor and accepts it only as a TagReader, throwing
/// IOException with the item's text otherwise. Each Open call asks that reader for its data stream
/// again.
/// </summary>
internal sealed class CompressedEntryStream : DataAdapterBase
{
	private readonly TagReader tagReader;

	public CompressedEntryStream(PacketReader2 reader)
	{
		ContainerItem item = reader.ReadPacket();
		if (!(item is TagReader))
		{
			throw new IOException(StringPool.Lookup(-188311970) + item);
		}
		tagReader = (TagReader)item;
	}

	public CompressionMethod GetCompressionMethod()
	{
		return tagReader.GetKind();
	}

	public Stream OpenRawStream()
	{
		return tagReader.GetDataStream();
	}

	/// <summary>
	/// Wraps the raw stream in the decoder that the compression method selects: Zip and ZLib both
	/// use InflaterStream and differ only in the extra true argument. Any other method throws a
	/// WrapperException naming the method.
	/// </summary>
	public Stream OpenDecompressedStream()
	{
		switch (GetCompressionMethod())
		{
		default:
			throw new WrapperException(StringPool.Lookup(-188312006) + GetCompressionMethod().ToString());
		case CompressionMethod.Uncompressed:
			return OpenRawStream();
		case CompressionMethod.Zip:
			return new InflaterStream(OpenRawStream(), true);
		case CompressionMethod.ZLib:
			return new InflaterStream(OpenRawStream());
		case CompressionMethod.BZip2:
			return new BZip2InputStream(OpenRawStream());
		}
	}
}
internal sealed class PrimeGenerator2
{
	/// <summary>
	/// The class has no fields, so the single shared instance carries no state.
	/// </summary>
	internal static readonly PrimeGenerator2 Instance = new PrimeGenerator2();

	/// <summary>
	/// With a zero stop, it draws a value between a lower bound and (extra, or field when extra is
	/// null) minus two. The lower bound is two, or 2^(start-1) when start is nonzero. With a
	/// nonzero stop, it draws a stop-bit value with its top bit set. Either way it redraws until
	/// BigMath.GetWeight reaches a quarter of the bit length: a 256-bit maximum needs 64, and a
	/// stop of 160 needs 40.
	/// </summary>
	internal BigNumber2 GenerateRandomPrime(CodeSpec spec, RandomSource3 random)
	{
		int stop = spec.GetStop();
		BigNumber2 result;
		if (stop == 0)
		{
			BigNumber2 min = BigNumber2.Two;
			int start = spec.GetStart();
			if (start != 0)
			{
				min = BigNumber2.One.ShiftLeft(start - 1);
			}
			BigNumber2 limit = spec.GetExtra();
			if (limit == null)
			{
				limit = spec.GetField();
			}
			BigNumber2 max = limit.Subtract(BigNumber2.Two);
			int minWeight = max.GetBitLength() >> 2;
			BigNumber2 candidate;
			do
			{
				candidate = FieldSize.CreateRandomInRange(min, max, random);
			}
			while (BigMath.GetWeight(candidate) < minWeight);
			result = candidate;
		}
		else
		{
			int minWeight = stop >> 2;
			BigNumber2 candidate;
			do
			{
				candidate = new BigNumber2(stop, (System.Random)random).SetBit(stop - 1);
			}
			while (BigMath.GetWeight(candidate) < minWeight);
			result = candidate;
		}
		return result;
	}

	/// <summary>
	/// Returns spec.GetLower() raised to exponent modulo spec.GetField().
	/// </summary>
	internal BigNumber2 GeneratePrime(CodeSpec spec, BigNumber2 exponent)
	{
		return spec.GetLower().ModPow(exponent, spec.GetField());
	}
}
