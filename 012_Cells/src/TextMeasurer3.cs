/*
 * Measures and draws cell text with System.Drawing StringFormat settings, for flat, 90-degree,
 * other rotated and stacked (rotation 255) layouts. MeasureWithRotation and MeasureRotated branch
 * on the absolute rotation and share MeasureAligned, MeasureTypographic and FitRotated. DrawText
 * paints the same stacked grid that the 255 case sizes, both taking one cell from the same pooled
 * sample string. MeasureTight trims blank pixel columns off a measured width by rendering into a
 * small bitmap, and MeasureOverhang reports how much larger MeasureText is than that.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal struct TextMeasurer3
{
	/// <summary>
	/// Same as MeasureWithRotation with no item, so nothing is added to the height.
	/// </summary>
	public static Size MeasureWrapped(Canvas canvas, string text, int rotation, Font font, SizeF bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag)
	{
		Size result = MeasureWithRotation(canvas, text, rotation, font, bounds, horizontal, vertical, null, flag);
		return result;
	}

	/// <summary>
	/// Only the absolute rotation counts, so -90 is measured like 90; an item, when given, adds 2 *
	/// item.atku() to the height before any swap or fitting.
	/// </summary>
	public static Size MeasureWithRotation(Canvas canvas, string text, int rotation, Font font, SizeF bounds, TextAlignment2 horizontal, TextAlignment2 vertical, CellItem2 item, bool flag)
	{
		Size result;
		switch (Math.Abs(rotation))
		{
		case 0:
		{
			Size size = MeasureAligned(canvas, text, font, bounds, horizontal, vertical, flag);
			if (item != null)
			{
				size.Height += 2 * item.atku();
			}
			result = size;
			break;
		}
		case 90:
		{
			// Bounds are swapped and cut to whole numbers, the text is measured as if horizontal,
			// and the result is swapped back, so the padding added to the height ends up in the
			// width.
			Size size = MeasureAligned(canvas, text, font, new SizeF((float)(int)bounds.Height, (float)(int)bounds.Width), horizontal, vertical, flag);
			if (item != null)
			{
				size.Height += 2 * item.atku();
			}
			result = new Size(size.Height, size.Width);
			break;
		}
		case 255:
		{
			// One cell of the stacked layout is the size of a pooled sample string; DrawText uses
			// the same string, so the measured and painted grids agree.
			Size cellSize = MeasureText(canvas, StringPool.Lookup(-187799251), font);
			// If not even one cell fits, the result is zero; otherwise rows is at least 1 in the
			// division below.
			if (bounds.Width < (float)cellSize.Width || bounds.Height < (float)cellSize.Height)
			{
				result = new Size(0, 0);
			}
			else
			{
				int width = 0;
				int height = 0;
				int rows = (int)(bounds.Height / (float)cellSize.Height);
				int columns = (int)(bounds.Width / (float)cellSize.Width);
				// Example: bounds 100x50 and a 10x20 cell give 2 rows and 10 columns; a
				// 5-character text needs ceil(5 / 2) = 3 columns, so the result is 30x40.
				int neededColumns = (int)Math.Ceiling((double)((float)text.Length / (float)rows));
				if (rows >= text.Length)
				{
					height = text.Length * cellSize.Height;
					width = cellSize.Width;
				}
				else
				{
					if (neededColumns <= columns)
					{
						width = cellSize.Width * neededColumns;
					}
					else
					{
						width = cellSize.Width * columns;
					}
					height = cellSize.Height * rows;
				}
				result = new Size(width, height);
			}
			break;
		}
		default:
		{
			StringFormat typographicFormat = new StringFormat(StringFormat.GenericTypographic);
			SizeF sizeF = string.IsNullOrEmpty(text) ? SizeF.Empty : ExportHelper.MeasureTextSizeWithFormat(canvas, flag, text, font, typographicFormat);
			typographicFormat.Dispose();
			if (item != null)
			{
				sizeF.Height += 2 * item.atku();
			}
			result = FitRotated(sizeF, bounds, Math.Abs(rotation));
			break;
		}
		}
		return result;
	}

	private static Size MeasureAligned(Canvas canvas, string text, Font font, SizeF bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag)
	{
		if (string.IsNullOrEmpty(text))
		{
			return Size.Empty;
		}
		StringFormat stringFormat = new StringFormat();
		stringFormat.Alignment = ToStringAlignment(horizontal);
		stringFormat.LineAlignment = ToStringAlignment(vertical);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		SizeF sizeF = canvas.lpn(text, font, bounds, stringFormat);
		stringFormat.Dispose();
		return new Size(ExportHelper.CeilingToInt((double)sizeF.Width), ExportHelper.CeilingToInt((double)sizeF.Height));
	}

	/// <summary>
	/// Returns the bounding box of a rectangle turned by angle modulo 90 degrees, shrunk to fit
	/// bounds while keeping its proportions. Example: 100x20 at 45 degrees spans about 84.9x84.9;
	/// with bounds 50x200 the width is capped at 50 and the height scaled to match, giving 50x50.
	/// </summary>
	private static Size FitRotated(SizeF size, SizeF bounds, int angle)
	{
		double radians = Math.Abs(angle % 90) / 180.0 * Math.PI;
		double width = size.Width * Math.Cos(radians) + size.Height * Math.Sin(radians);
		double height = size.Width * Math.Sin(radians) + size.Height * Math.Cos(radians);
		if (width > bounds.Width)
		{
			height = bounds.Width * height / width;
			width = bounds.Width;
		}
		if (height > bounds.Height)
		{
			width = bounds.Height * width / height;
			height = bounds.Height;
		}
		return new Size(ExportHelper.CeilingToInt(width), ExportHelper.CeilingToInt(height));
	}

	internal static Size MeasureText(Canvas canvas, string text, Font font)
	{
		SizeF sizeF = canvas.lpn(text, font);
		return new Size(ExportHelper.CeilingToInt((double)sizeF.Width), ExportHelper.CeilingToInt((double)sizeF.Height));
	}

	/// <summary>
	/// Like MeasureWithRotation without padding or the 255 case: 0 uses typographic measurement, 90
	/// swaps through MeasureBoxed, and other angles, 255 included, go through FitRotated.
	/// </summary>
	public static Size MeasureRotated(Canvas canvas, string text, int rotation, Font font, SizeF bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag)
	{
		switch (Math.Abs(rotation))
		{
		case 0:
			return MeasureTypographic(canvas, text, font, bounds, horizontal, vertical, flag);
		case 90:
		{
			Size size = MeasureBoxed(canvas, text, font, new Size((int)bounds.Height, (int)bounds.Width), horizontal, vertical, flag);
			return new Size(size.Height, size.Width);
		}
		default:
		{
			StringFormat typographicFormat = new StringFormat(StringFormat.GenericTypographic);
			Size fitted = FitRotated(string.IsNullOrEmpty(text) ? SizeF.Empty : ExportHelper.MeasureTextSizeWithFormat(canvas, flag, text, font, typographicFormat), bounds, Math.Abs(rotation));
			typographicFormat.Dispose();
			return fitted;
		}
		}
	}

	private static Size MeasureTypographic(Canvas canvas, string text, Font font, SizeF bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag)
	{
		StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		stringFormat.Alignment = ToStringAlignment(horizontal);
		stringFormat.LineAlignment = ToStringAlignment(vertical);
		SizeF sizeF = string.IsNullOrEmpty(text) ? SizeF.Empty : ExportHelper.MeasureTextWithFontFallback(canvas, flag, text, font, bounds, stringFormat);
		stringFormat.Dispose();
		return new Size(ExportHelper.CeilingToInt((double)sizeF.Width), ExportHelper.CeilingToInt((double)sizeF.Height));
	}

	public static SizeF MeasureTextF(Canvas canvas, string text, Font font)
	{
		StringFormat format = new StringFormat(StringFormat.GenericTypographic);
		SizeF sizeF = canvas.lpn(text, font, int.MaxValue, format);
		format.Dispose();
		return new SizeF((float)ExportHelper.CeilingToInt((double)sizeF.Width), (float)ExportHelper.CeilingToInt((double)sizeF.Height));
	}

	private static SizeF MeasureTight(Canvas canvas, string text, Font font, Size bounds)
	{
		return MeasureTight(canvas, text, font, new SizeF((float)bounds.Width, (float)bounds.Height));
	}

	/// <summary>
	/// Measures text with its blank trailing pixel columns trimmed: single-line text is drawn into
	/// a small bitmap and scanned from the right, while text that fails the first pooled pattern
	/// but passes the second is measured between two markers.
	/// </summary>
	private static SizeF MeasureTight(Canvas canvas, string text, Font font, SizeF bounds)
	{
		int lineHeight = ExportHelper.CeilingToInt((double)canvas.lpo().nus(font));
		if (text == null || text.Length == 0)
		{
			return new SizeF(0f, (float)lineHeight);
		}
		Regex regex = new Regex(StringPool.Lookup(-187705509));
		Regex regex2 = new Regex(StringPool.Lookup(-188065760));
		// When the whole text fails the second pattern but its last character passes it, a pooled
		// suffix is appended before the checks below.
		if (!regex2.IsMatch(text))
		{
			if (regex2.IsMatch(text.Substring(text.Length - 1)))
			{
				text += StringPool.Lookup(-187699752);
			}
		}
		if (!regex.IsMatch(text) && regex2.IsMatch(text))
		{
			StringFormat trailingFormat = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
			SizeF sizeF = canvas.lpn(text, font, new PointF(0f, 0f), trailingFormat);
			trailingFormat.Dispose();
			if ((double)sizeF.Height > (double)lineHeight * 1.5)
			{
				return sizeF;
			}
			string marker = StringPool.Lookup(-188065743);
			string s = marker + text + marker;
			SizeF limit = new SizeF((float)int.MaxValue, (float)int.MaxValue);
			SizeF markerSize = MeasureTight(canvas, marker, font, limit);
			SizeF wrappedSize = MeasureTight(canvas, s, font, limit);
			// The text's width is the width of marker + text + marker less two marker widths; if
			// that is not positive, a fifth of the line height is used.
			return new SizeF(((double)wrappedSize.Width - 2.0 * (double)markerSize.Width > 0.0) ? (wrappedSize.Width - 2f * markerSize.Width) : ((float)lineHeight / 5f), sizeF.Height);
		}
		else
		{
			StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			SizeF measured = canvas.lpn(text, font, bounds, stringFormat);
			bool padded = false;
			// A result under 1.5 line heights is a single line: a pooled suffix is appended and
			// the bounds widened by one line height before measuring again, and padded switches
			// the pixel scan below to its second form.
			if ((double)measured.Height < (double)lineHeight * 1.5)
			{
				text += StringPool.Lookup(-187699752);
				bounds.Width += (float)lineHeight;
				measured = canvas.lpn(text, font, bounds, stringFormat);
				padded = true;
			}
			int height = ExportHelper.CeilingToInt((double)measured.Height);
			if (height < 1 || (double)measured.Width < 1.0)
			{
				stringFormat.Dispose();
				return measured;
			}
			// Only the rightmost tenth of the text, at least 10 pixels, is rendered: a measured
			// width of 200 gives a 20-pixel probe.
			int probeWidth = (int)((double)measured.Width * 0.1);
			if (probeWidth < 10)
			{
				probeWidth = 10;
			}
			Bitmap bitmap = new Bitmap(probeWidth, height);
			Graphics graphics = Graphics.FromImage(bitmap);
			float width = ExportHelper.CeilingToInt((double)measured.Width);
			if (!padded)
			{
				graphics.Clear(Color.White);
				// The layout box ends at the bitmap's right edge, so the text's right end falls
				// inside it. Each column from the right costs one pixel of width until a column
				// holds a non-white pixel, and that pixel is given back: 200 with three blank
				// columns gives 197.
				RectangleF layoutRectangle = new RectangleF((float)probeWidth - width, 0f, width, (float)height);
				graphics.DrawString(text, font, Brushes.Black, layoutRectangle, stringFormat);
				for (int i = probeWidth - 1; i >= 0; i--)
				{
					width -= 1f;
					int y = 0;
					while (y < height && bitmap.GetPixel(i, y).R == 255)
					{
						y++;
					}
					if (y < height)
					{
						width += 1f;
						break;
					}
				}
			}
			else
			{
				graphics.Clear(Color.White);
				// Here only the middle row of the first line is checked, and the column where ink
				// is found is not added back.
				graphics.DrawString(text, font, Brushes.Black, (float)probeWidth - width, 0f, stringFormat);
				for (int j = probeWidth - 1; j >= 0; j--)
				{
					width -= 1f;
					if (bitmap.GetPixel(j, lineHeight / 2).R != 255)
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
			stringFormat.Dispose();
			if ((double)width < 0.0)
			{
				width = measured.Width;
			}
			return new SizeF(width, (float)height);
		}
	}

	/// <summary>
	/// Center, and any value other than Left, Top, Right or Bottom, map to Center; Left and Top map
	/// to Near; Right and Bottom map to Far.
	/// </summary>
	public static StringAlignment ToStringAlignment(TextAlignment2 alignment)
	{
		if (alignment == TextAlignment2.Center)
		{
			return StringAlignment.Center;
		}
		if (alignment == TextAlignment2.Left || alignment == TextAlignment2.Top)
		{
			return StringAlignment.Near;
		}
		if (alignment != TextAlignment2.Bottom && alignment != TextAlignment2.Right)
		{
			return StringAlignment.Center;
		}
		return StringAlignment.Far;
	}

	/// <summary>
	/// Splits the text with a pooled pattern and returns the widest piece's MeasureText width;
	/// Regex.Split throws on null text.
	/// </summary>
	public static float MeasureMaxLineWidth(Canvas canvas, string text, Font font)
	{
		Regex regex = new Regex(StringPool.Lookup(-188059255));
		string[] array = regex.Split(text);
		float result = 0f;
		for (int i = 0; i < array.Length; i++)
		{
			Size size = MeasureText(canvas, array[i], font);
			if ((float)size.Width > result)
			{
				result = (float)size.Width;
			}
		}
		return result;
	}

	public static float MeasureMaxLineWidthF(Canvas canvas, string text, Font font)
	{
		Regex regex = new Regex(StringPool.Lookup(-188059255));
		string[] array = regex.Split(text);
		float result = 0f;
		for (int i = 0; i < array.Length; i++)
		{
			SizeF sizeF = MeasureTextF(canvas, array[i], font);
			if (sizeF.Width > result)
			{
				result = sizeF.Width;
			}
		}
		return result;
	}

	/// <summary>
	/// Difference between the plain MeasureText size and the MeasureTight size of the same text, in
	/// both dimensions.
	/// </summary>
	public static SizeF MeasureOverhang(Canvas canvas, string text, Font font)
	{
		Size limit = new Size(int.MaxValue, int.MaxValue);
		Size size = MeasureText(canvas, text, font);
		SizeF sizeF = MeasureTight(canvas, text, font, limit);
		return new SizeF((float)size.Width - sizeF.Width, (float)size.Height - sizeF.Height);
	}

	public static Size MeasureSized(Canvas canvas, string text, int rotation, Font font, Size bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag)
	{
		return MeasureWrapped(canvas, text, rotation, font, new SizeF(bounds.Width, bounds.Height), horizontal, vertical, flag);
	}

	public static Size MeasureSizedRotated(Canvas canvas, string text, int rotation, Font font, Size bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag)
	{
		return MeasureRotated(canvas, text, rotation, font, new SizeF(bounds.Width, bounds.Height), horizontal, vertical, flag);
	}

	public static Size MeasureBoxed(Canvas canvas, string text, Font font, Size bounds, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag)
	{
		return MeasureTypographic(canvas, text, font, new SizeF(bounds.Width, bounds.Height), horizontal, vertical, flag);
	}

	public static void DrawText(Canvas canvas, string text, Font font, Color color, float left, float top, float width, float height, TextDirection2 direction)
	{
		// Paints one character per cell of the stacked grid, filling each column top to bottom and
		// moving right, or left from the rightmost cell for RightToLeft; characters past rows *
		// columns are not drawn.
		Size size = MeasureText(canvas, StringPool.Lookup(-187799251), font);
		int rows = (int)(height / (float)size.Height);
		int columns = (int)(width / (float)size.Width);
		SolidBrush solidBrush = new SolidBrush(color);
		try
		{
			float x = left;
			if (direction == TextDirection2.RightToLeft)
			{
				x = left + width - (float)size.Width;
			}
			float y = top;
			for (int i = 0; i < columns; i++)
			{
				y = top;
				// A partly filled last column is centred vertically when there is more than one
				// column; rows > 0 guards the modulo. Example: 4 rows and 10 characters leave 2 in
				// the last column, shifted down (4 - 2) * h / 2 = h, in integer arithmetic.
				if (i == columns - 1 && i != 0 && rows > 0)
				{
					int remainder = text.Length % rows;
					if (remainder != 0)
					{
						y = top + (float)((rows - remainder) * size.Height / 2);
					}
				}
				for (int j = 0; j < rows; j++)
				{
					int index = i * rows + j;
					if (index >= text.Length)
					{
						break;
					}
					string character = text.Substring(index, 1);
					SizeF sizeF = canvas.lpn(character, font);
					// Characters accepted by CharClassifier.bzxg are drawn at minus half a cell
					// around the cell centre passed to lpt, with the 90f call before the draw, and
					// the GraphicsState from lpx is handed back to lpn afterwards.
					if (CharClassifier.bzxg(character[0]))
					{
						GraphicsState graphicsState = canvas.lpx();
						canvas.lpt(x + (float)size.Width / 2f, y + (float)size.Height / 2f);
						canvas.lpn(90f);
						canvas.lpn(character, font, solidBrush, -(float)size.Width / 2f, -(float)size.Height / 2f);
						canvas.lpn(graphicsState);
					}
					else
					{
						canvas.lpn(character, font, solidBrush, x - (sizeF.Width - (float)size.Width) / 2f, y);
					}
					y += (float)size.Height;
				}
				if (direction == TextDirection2.RightToLeft)
				{
					x -= (float)size.Width;
				}
				else
				{
					x += (float)size.Width;
				}
			}
		}
		finally
		{
			solidBrush.Dispose();
		}
	}
}
