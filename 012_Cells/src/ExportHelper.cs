/*
 * Turns a drawable into an exported image stream, and supplies the numeric, date, font,
 * text-measuring and pixel helpers that the export relies on. ExportImageWithPage chooses a writer
 * from the render options: XPS, SVG, EMF, TIFF, or a GDI+ bitmap saved as a raster format. The
 * XPS, SVG, EMF and raster branches rewind the stream to position 0 when they finish. RenderBitmap
 * is the shared rasterizer. It sizes the bitmap by the ratio of the requested resolution to
 * DpiHelper.GetDpi, and the point and pixel conversions use that same DPI together with 72. The
 * font helpers ask the FontCatalog2 instance for a family that can render the given text and step
 * through several fallbacks when it cannot.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class ExportHelper
{
	/// <summary>
	/// Regex pattern that SplitTextIntoRuns matches case-insensitively against each run to pick the
	/// runs whose characters it reverses.
	/// </summary>
	private static string FunctionPattern = StringPool.Lookup(-187827037);

	/// <summary>
	/// Passes -1 as the page index, which only the SVG branch reads, through
	/// SvgOptions.SetPageIndex.
	/// </summary>
	internal static void ExportImage(Stream stream, IDrawable drawable, RenderOptions5 options, int width, int height) { ExportImageWithPage(stream, drawable, options, width, height, -1); }

	internal static void ExportImageWithPage(Stream stream, IDrawable drawable, RenderOptions5 options, int width, int height, int pageIndex)
	{
		// Width and height arrive in screen pixels, while the XPS and SVG writers take a block
		// sized in points; at 96 DPI, 96 px becomes 72 pt.
		float widthInPoints = PixelsToPoints(width);
		float heightInPoints = PixelsToPoints(height);

		// The XPS test reads SaveFormat rather than the image format and runs first, so an XPS
		// save format wins over any image format set in the options.
		if (options.SaveFormat == DocumentFormat.Xps)
		{
			GraphicsStreamWriter writer = new GraphicsStreamWriter(new FontFallbackResolver(), stream);
			// Wrapping the drawable in a SizedBlock gives the writer a page of the requested size
			// instead of the drawable's own extent.
			SizedBlock block = new SizedBlock(widthInPoints, heightInPoints);
			block.Add(drawable);
			writer.VisitBegin((IDrawable)block);
			writer.VisitBegin();
			// Rewinding lets the caller read the written output from the start without seeking
			// first.
			stream.Position = 0;
			return;
		}

		if (options.GetImageFormat() == ImageFormatCode.Svg)
		{
			FontFallbackResolver resolver = new FontFallbackResolver();
			SvgOptions svgOptions = options.GetSvgOptions();
			// The value is -1 when the call comes through ExportImage.
			svgOptions.SetPageIndex(pageIndex);
			SvgExporter exporter = new SvgExporter(resolver, svgOptions);
			SizedBlock block = new SizedBlock(widthInPoints, heightInPoints);
			block.Add(drawable);
			exporter.Write((IDrawable)block, stream);
			exporter.VisitBegin();
			stream.Position = 0;
			return;
		}

		ImageFormatCode format = options.GetImageFormat();
		// EMF and EMF+ are written straight from the drawable together with the pixel size, so no
		// bitmap is rendered for them.
		if (format == ImageFormatCode.Emf || format == ImageFormatCode.EmfPlus)
		{
			MetafileWriter.WriteSizedMetafile(drawable, stream, options, width, height);
			stream.Position = 0;
			return;
		}
		if (format == ImageFormatCode.Tiff)
		{
			// The encoder is created outside the try block, so the finally block disposes it
			// whether rendering or writing fails. This branch, unlike the others, leaves the
			// stream position where the encoder left it.
			BaseEncoder encoder = BaseEncoder.Create(options, 0, false, stream);
			Bitmap bitmap = null;
			try
			{
				bitmap = RenderBitmap(drawable, options, width, height);
				encoder.WriteBitmap(bitmap);
			}
			finally
			{
				encoder.Dispose();
				if (bitmap != null)
				{
					bitmap.Dispose();
				}
			}
			return;
		}

		// These are the raster formats GDI+ saves directly. JPEG goes through ImageUtilities so
		// that the quality from the options is applied.
		if (format == ImageFormatCode.Bmp || format == ImageFormatCode.Png || format == ImageFormatCode.Gif || format == ImageFormatCode.Jpeg)
		{
			Bitmap bitmap = RenderBitmap(drawable, options, width, height);
			// A null bitmap returns without writing anything and leaves the stream position
			// untouched.
			if (bitmap == null)
			{
				return;
			}
			try
			{
				if (format == ImageFormatCode.Jpeg)
				{
					ImageUtilities.SaveAsJpeg(bitmap, stream, options.GetJpegQuality());
				}
				else
				{
					// BiffStreamReader.GetImageFormat maps the format code to the GDI+ ImageFormat
					// used for the save.
					bitmap.Save(stream, BiffStreamReader.GetImageFormat(format));
				}

				stream.Position = 0;
			}
			finally
			{
				if (bitmap != null)
				{
					bitmap.Dispose();
				}
			}
		}
		else
		{
			// Any format code not handled above, WMF included, is saved as BMP.
			Bitmap bitmap = RenderBitmap(drawable, options, width, height);
			if (bitmap == null)
			{
				return;
			}
			try
			{
				bitmap.Save(stream, ImageFormat.Bmp);
				stream.Position = 0;
			}
			finally
			{
				if (bitmap != null)
				{
					bitmap.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Rewrites the size fields of an EMF header in place, following the standard header layout. It
	/// reads the bounds rectangle at offset 8, the frame at offset 24, and at offset 72 the device
	/// size in pixels followed by the device size in millimetres. From the device size it derives
	/// the header DPI. Each bounds and frame coordinate is multiplied by DPI divided by the target
	/// value, the device pixel size is divided by the same factor, and all results are rounded half
	/// up. The stream must be readable, writable and seekable.
	/// </summary>
	internal static void ScaleEmfHeader(Stream stream, int targetWidth, int targetHeight)
	{
		stream.Seek(8, SeekOrigin.Begin);
		byte[] bounds = new byte[16];
		stream.Read(bounds, 0, 16);
		int boundsLeft = BitConverter.ToInt32(bounds, 0);
		int boundsTop = BitConverter.ToInt32(bounds, 4);
		int boundsRight = BitConverter.ToInt32(bounds, 8);
		int boundsBottom = BitConverter.ToInt32(bounds, 12);

		stream.Seek(24, SeekOrigin.Begin);
		byte[] frame = new byte[16];
		stream.Read(frame, 0, 16);
		int frameLeft = BitConverter.ToInt32(frame, 0);
		int frameTop = BitConverter.ToInt32(frame, 4);
		int frameRight = BitConverter.ToInt32(frame, 8);
		int frameBottom = BitConverter.ToInt32(frame, 12);

		stream.Seek(72, SeekOrigin.Begin);
		byte[] device = new byte[8];
		stream.Read(device, 0, 8);

		int deviceWidth = BitConverter.ToInt32(device, 0);
		int deviceHeight = BitConverter.ToInt32(device, 4);

		byte[] millimeters = new byte[8];
		stream.Read(millimeters, 0, 8);

		int millimetersWidth = BitConverter.ToInt32(millimeters, 0);
		int millimetersHeight = BitConverter.ToInt32(millimeters, 4);

		// Millimetres become inches by dividing by 25.4. A device 1920 px wide over 508 mm gives
		// 1920 / 20 = 96 DPI.
		float dpiX = deviceWidth / (millimetersWidth / 25.4f);
		float dpiY = deviceHeight / (millimetersHeight / 25.4f);

		// With dpiX 96 and targetWidth 192, scaleX is 0.5. A bounds right of 1000 then becomes
		// 500, and a device width of 1920 becomes 3840.
		float scaleX = dpiX / targetWidth;
		float scaleY = dpiY / targetHeight;

		// Seeking back to offset 8 makes the eight writes below overwrite bounds and then frame,
		// in the order they were read.
		stream.Seek(8, SeekOrigin.Begin);

		stream.Write(BitConverter.GetBytes((int)(boundsLeft * scaleX + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(boundsTop * scaleY + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(boundsRight * scaleX + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(boundsBottom * scaleY + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(frameLeft * scaleX + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(frameTop * scaleY + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(frameRight * scaleX + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(frameBottom * scaleY + 0.5f)), 0, 4);

		// Only the device pixel size is rewritten here. The millimetre size at offset 80 stays as
		// read.
		stream.Seek(72, SeekOrigin.Begin);

		stream.Write(BitConverter.GetBytes((int)(deviceWidth / scaleX + 0.5f)), 0, 4);
		stream.Write(BitConverter.GetBytes((int)(deviceHeight / scaleY + 0.5f)), 0, 4);
		stream.Position = 0;
	}

	/// <summary>
	/// Rasterizes a drawable at the resolution in the options. Width and height are in screen
	/// pixels and are scaled by the requested DPI over the screen DPI: 100x50 at 192 DPI on a 96
	/// DPI screen gives a 200x100 bitmap. The graphics gets the same scale transform, so the
	/// drawable still draws in screen-pixel units. Any failure disposes the graphics and bitmap and
	/// is rethrown as a FormulaException that carries the original message.
	/// </summary>
	internal static Bitmap RenderBitmap(IDrawable drawable, RenderOptions5 options, int width, int height)
	{
		Bitmap bitmap = null;
		Graphics graphics = null;
		try
		{
			float scaleX = options.GetHorizontalResolution() / DpiHelper.GetDpi();
			float scaleY = options.GetVerticalResolution() / DpiHelper.GetDpi();
			// Adding 0.5 before truncating rounds the pixel size half up, so 100.5 px becomes 101.
			int pixelWidth = (int)(width * scaleX + 0.5);
			int pixelHeight = (int)(height * scaleY + 0.5);

			bitmap = new Bitmap(pixelWidth, pixelHeight, options.GetPixelFormat());
			graphics = Graphics.FromImage(bitmap);
			graphics.SmoothingMode = options.GetSmoothingMode();
			graphics.TextRenderingHint = options.GetTextRenderingHint();
			graphics.PageUnit = GraphicsUnit.Pixel;
			// Color.Empty has zero alpha, so the background starts transparent wherever the pixel
			// format keeps alpha.
			graphics.Clear(Color.Empty);

			graphics.ScaleTransform(scaleX, scaleY);
			ContainerShape container = new ContainerShape(new FontFallbackResolver());
			container.BeginWithGraphics(drawable, graphics);

			// Setting the resolution on the bitmap makes the saved file carry the requested DPI,
			// not the screen's.
			bitmap.SetResolution(options.GetHorizontalResolution(), options.GetVerticalResolution());
			// VisitBegin is called only after BeginWithGraphics has received the drawable and the
			// scaled graphics.
			container.VisitBegin();

			// On success only the graphics is disposed. The bitmap stays alive and is returned to
			// the caller, who owns it.
			graphics.Dispose();
		}
		catch (Exception ex)
		{
			if (graphics != null)
			{
				graphics.Dispose();
			}
			if (bitmap != null)
			{
				bitmap.Dispose();
			}
			throw new FormulaException(ErrorKind.FileFormat, ex.Message);
		}

		// When dithering is on, the dithered copy replaces the rendered bitmap, which is disposed
		// here.
		if (options.UseDithering)
		{
			Bitmap dithered = ImageDithering.DitherToBitmap(bitmap);
			bitmap.Dispose();
			return dithered;
		}
		return bitmap;
	}

	/// <summary>
	/// Sets the output format in the options from the file name's extension, compared after
	/// ToLower. SVG sets the image format and XPS sets SaveFormat instead; each returns at once.
	/// Several extensions map to BMP, JPEG and TIFF. An extension that matches none of them, or no
	/// extension at all, leaves the options unchanged.
	/// </summary>
	public static void SetFormatFromExtension(string fileName, RenderOptions5 options)
	{
		string extension = Path.GetExtension(fileName);
		// Path.GetExtension returns null for a null file name, and the null then matches none of
		// the pooled extensions.
		if (extension != null)
		{
			extension = extension.ToLower();
		}
		if (extension == StringPool.Lookup(-187720634))
		{
			options.SetImageFormat(ImageFormatCode.Svg);
			return;
		}
		if (extension == StringPool.Lookup(-187720629))
		{
			options.SaveFormat = DocumentFormat.Xps;
			return;
		}

		if (extension == StringPool.Lookup(-187705003) || extension == StringPool.Lookup(-188064776) || extension == StringPool.Lookup(-188064819))
		{
			options.SetImageFormat(ImageFormatCode.Bmp);
		}
		else if (extension == StringPool.Lookup(-187704994))
		{
			options.SetImageFormat(ImageFormatCode.Emf);
		}
		else if (extension == StringPool.Lookup(-187704887) || extension == StringPool.Lookup(-188064810) || extension == StringPool.Lookup(-187705053) || extension == StringPool.Lookup(-188064805))
		{
			options.SetImageFormat(ImageFormatCode.Jpeg);
		}
		else if (extension == StringPool.Lookup(-187705033))
		{
			options.SetImageFormat(ImageFormatCode.Png);
		}
		else if (extension == StringPool.Lookup(-187705071))
		{
			options.SetImageFormat(ImageFormatCode.Gif);
		}
		else if (extension == StringPool.Lookup(-187705062) || extension == StringPool.Lookup(-187704878))
		{
			options.SetImageFormat(ImageFormatCode.Tiff);
		}
	}

	/// <summary>
	/// Maps an extension to a format code using the same groups as SetFormatFromExtension for PNG,
	/// EMF, GIF, JPEG, TIFF and BMP, but without SVG or XPS. Anything else returns defaultFormat.
	/// The extension must not be null, because ToLower is called on it.
	/// </summary>
	public static ImageFormatCode ExtensionToFormat(string extension, ImageFormatCode defaultFormat)
	{
		string lower = extension.ToLower();
		if (lower == StringPool.Lookup(-187705033))
		{
			return ImageFormatCode.Png;
		}
		if (lower == StringPool.Lookup(-187704994))
		{
			return ImageFormatCode.Emf;
		}
		if (lower == StringPool.Lookup(-187705071))
		{
			return ImageFormatCode.Gif;
		}
		if (lower == StringPool.Lookup(-187704887) || lower == StringPool.Lookup(-187705053) || lower == StringPool.Lookup(-188064810) || lower == StringPool.Lookup(-188064805))
		{
			return ImageFormatCode.Jpeg;
		}
		if (lower == StringPool.Lookup(-187704878) || lower == StringPool.Lookup(-187705062))
		{
			return ImageFormatCode.Tiff;
		}
		if (lower == StringPool.Lookup(-187705003) || lower == StringPool.Lookup(-188064776) || lower == StringPool.Lookup(-188064819))
		{
			return ImageFormatCode.Bmp;
		}
		// A WMF default is never returned; callers get BMP instead, which matches how
		// ExportImageWithPage saves WMF.
		if (defaultFormat == ImageFormatCode.Wmf)
		{
			return ImageFormatCode.Bmp;
		}
		return defaultFormat;
	}

	public static void ClearPoints(PointF[] points)
	{
	}

	public static PointF ClonePoint(PointF point)
	{
		return new PointF(point.X, point.Y);
	}

	internal static int CeilingToInt(double value)
	{
		return (int)Math.Ceiling(value);
	}

	internal static int FloorToInt(double value)
	{
		return (int)Math.Floor(value);
	}

	/// <summary>
	/// Rounds half up by adding 0.5 and then truncating, so 2.5 gives 3 and 2.4 gives 2.
	/// </summary>
	internal static int RoundToInt(double value)
	{
		return (int)(value + 0.5);
	}

	/// <summary>
	/// Shrinks the longer side to the shorter one and moves the origin by half the difference, so
	/// the square stays centred. A 100x40 rectangle at X 0 becomes 40x40 at X 30. A rectangle that
	/// is already square is left unchanged.
	/// </summary>
	internal static void MakeSquareInside(ref Rectangle rectangle)
	{
		if (rectangle.Width > rectangle.Height)
		{
			rectangle.X += (rectangle.Width - rectangle.Height) / 2;
			rectangle.Width = rectangle.Height;
			return;
		}
		if (rectangle.Height > rectangle.Width)
		{
			rectangle.Y += (rectangle.Height - rectangle.Width) / 2;
			rectangle.Height = rectangle.Width;
		}
	}

	internal static bool IsEmptyRect(Rectangle rectangle)
	{
		return rectangle.Width <= 0 || rectangle.Height <= 0;
	}

	/// <summary>
	/// Only negative sizes are raised to 0. The position is never moved.
	/// </summary>
	internal static void ClampNegativeSize(ref Rectangle rectangle)
	{
		if (rectangle.Width < 0)
		{
			rectangle.Width = 0;
		}
		if (rectangle.Height < 0)
		{
			rectangle.Height = 0;
		}
	}

	public static float PassThroughFloat(float value)
	{
		return value;
	}

	/// <summary>
	/// A point is 1/72 inch, so 96 pixels at 96 DPI give 72 points. Every conversion below rereads
	/// DpiHelper.GetDpi on each call.
	/// </summary>
	public static float PixelsToPoints(float value)
	{
		return value * 72f / DpiHelper.GetDpi();
	}

	public static float DoubleToPoints(double value)
	{
		return (float)(value * 72.0 / (double)DpiHelper.GetDpi());
	}

	/// <summary>
	/// This is the inverse of DoubleToPoints: 72 points give 96 pixels at 96 DPI.
	/// </summary>
	public static float PointsToPixels(double value)
	{
		return (float)(value * (double)DpiHelper.GetDpi() / 72.0);
	}

	public static float PointsToFloatPixels(float value)
	{
		return value * DpiHelper.GetDpi() / 72f;
	}

	/// <summary>
	/// Each field is rounded half up on its own, so (1.4, 2.6, 10.5, 3.49) becomes (1, 3, 11, 3).
	/// </summary>
	public static RectangleF RoundRectangle(RectangleF rectangle)
	{
		int x = (int)(rectangle.X + 0.5);
		int y = (int)(rectangle.Y + 0.5);
		int width = (int)(rectangle.Width + 0.5);
		int height = (int)(rectangle.Height + 0.5);
		return new RectangleF((float)x, (float)y, (float)width, (float)height);
	}

	internal static RectangleF ToRectangleF(Rectangle rectangle)
	{
		return new RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height);
	}

	internal static SizeF ToSizeF(Size size)
	{
		return new SizeF((float)size.Width, (float)size.Height);
	}

	internal static Size CopySize(Size size)
	{
		return new Size(size.Width, size.Height);
	}

	internal static SizeF CopySizeF(SizeF size)
	{
		return new SizeF(size.Width, size.Height);
	}

	internal static RectangleF CopyRectangleF(RectangleF rectangle)
	{
		return new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
	}

	internal static Rectangle CopyRectangle(Rectangle rectangle)
	{
		return new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
	}

	/// <summary>
	/// A negative input is replaced by 0, whose Log10 is negative infinity, so a negative value
	/// never yields NaN here.
	/// </summary>
	internal static double SafeLog10(double value)
	{
		if (value < 0.0)
		{
			value = 0.0;
		}
		return Math.Log10(value);
	}

	internal static double PowerOfTen(double exponent)
	{
		return Math.Pow(10.0, exponent);
	}

	/// <summary>
	/// Returns one plus the number of characters after the current culture's decimal separator in
	/// the value's default string. Scientific notation is first rewritten without the exponent: the
	/// mantissa digits are joined and the pooled filler string is added until the separator has
	/// moved by the exponent. A value with no separator counts 1, and 1.25 counts 3. Convert.ToChar
	/// throws unless the culture's separator is exactly one character long.
	/// </summary>
	internal static int CountSignificantDecimals(double value)
	{
		string digits = string.Empty;
		char separator = Convert.ToChar(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
		int count = 1;
		string valueText = value.ToString();

		int upperIndex = valueText.IndexOf('E');
		int lowerIndex = valueText.IndexOf('e');
		if (upperIndex > 0 || lowerIndex > 0)
		{
			string[] parts;
			if (upperIndex > 0)
			{
				parts = valueText.Split(new char[]
				{
					'E'
				});
			}
			else
			{
				parts = valueText.Split(new char[]
				{
					'e'
				});
			}
			// A leading minus on the mantissa is dropped so that it does not shift the separator
			// index. The exponent's sign is read separately from parts[1].
			if (parts[0][0] == '-')
			{
				parts[0] = parts[0].Substring(1);
			}
			int separatorIndex = parts[0].IndexOf(separator);
			// Convert.ToInt32 accepts signed exponent text such as "-05". Its absolute value sets
			// how far the separator moves.
			int exponent = Math.Abs(Convert.ToInt32(parts[1]));

			if (separatorIndex > 0)
			{
				// The mantissa digits are joined without the separator, so 1.5 becomes 15.
				digits = parts[0].Substring(0, separatorIndex) + parts[0].Substring(separatorIndex + 1);
				if (parts[1][0] == '-')
				{
					// shift is the number of filler strings to put in front before the separator
					// can sit after the first character. With a single integer digit it equals the
					// exponent.
					int shift = exponent - (separatorIndex - 1);
					if (shift > 0)
					{
						while (shift > 0)
						{
							digits = StringPool.Lookup(-187721598) + digits;
							shift--;
						}
						digits = digits[0].ToString() + separator.ToString() + digits.Substring(1);
					}
					else if (shift < 0)
					{
						digits = digits.Substring(0, separatorIndex + shift) + separator.ToString() + digits.Substring(separatorIndex + shift);
					}
				}
				else
				{
					// A positive exponent appends filler strings and puts no separator back, so
					// the expanded text is an integer string.
					while (exponent > 0)
					{
						digits += StringPool.Lookup(-187721598);
						exponent--;
					}
				}
			}
			else
			{
				// The mantissa has no separator here, so the digit count stands in for the
				// separator position.
				digits = parts[0];
				if (parts[1][0] == '-')
				{
					int shift = exponent - (digits.Length - 1);
					if (shift > 0)
					{
						while (shift > 0)
						{
							digits = StringPool.Lookup(-187721598) + digits;
							shift--;
						}
						digits = digits[0].ToString() + separator.ToString() + digits.Substring(1);
					}
					else if (shift < 0)
					{
						digits = digits.Substring(0, digits.Length + shift) + separator.ToString() + digits.Substring(digits.Length + shift);
					}
				}
				else
				{
					while (exponent > 0)
					{
						digits += StringPool.Lookup(-187721598);
						exponent--;
					}
				}
			}
			valueText = digits;
		}
		// The search needs the separator after index 0, and each character after it adds one to
		// the starting count of 1.
		int decimalIndex = valueText.IndexOf(separator, 0);
		if (decimalIndex > 0)
		{
			int position = decimalIndex + 1;
			while (position < valueText.Length)
			{
				count++;
				position++;
			}
		}
		return count;
	}

	internal static int MaxDecimalPlaces(double first, double second)
	{
		return MaxDecimalPlacesOf(new double[]
		{
			first,
			second
		});
	}

	/// <summary>
	/// Returns the largest CountSignificantDecimals result over the values. An empty array returns
	/// 0.
	/// </summary>
	internal static int MaxDecimalPlacesOf(double[] values)
	{
		int max = 0;
		for (int i = 0; i < values.Length; i++)
		{
			int places = CountSignificantDecimals(values[i]);
			if (places > max)
			{
				max = places;
			}
		}
		return max;
	}

	/// <summary>
	/// Rounds the difference to the larger count of the two inputs to remove binary noise. For 0.3
	/// - 0.1 each input counts 2, so 0.19999999999999998 rounds to 0.2.
	/// </summary>
	internal static double SubtractPrecise(double first, double second)
	{
		int firstPlaces = CountSignificantDecimals(first);
		int secondPlaces = CountSignificantDecimals(second);
		int places = (firstPlaces > secondPlaces) ? firstPlaces : secondPlaces;
		return RoundToSignificant(first - second, places);
	}

	/// <summary>
	/// Math.Round accepts at most 15 digits. A count of 15 returns the value untouched. Larger
	/// counts multiply by 10^(digits-16), round to 15 places and multiply by 10^(16-digits); for 17
	/// that means scaling by 10, rounding, then scaling by 0.1. digits must not be negative, or
	/// Math.Round throws.
	/// </summary>
	internal static double RoundToSignificant(double value, int digits)
	{
		if (digits > 15)
		{
			return Math.Round(value * Math.Pow(10.0, (double)(digits - 15 - 1)), 15) * Math.Pow(10.0, (double)(16 - digits));
		}
		if (digits == 15)
		{
			return value;
		}
		return Math.Round(value, digits);
	}

	/// <summary>
	/// Uses the same rounding as SubtractPrecise: 0.1 + 0.2 gives 0.30000000000000004, each input
	/// counts 2, and the result rounds to 0.3.
	/// </summary>
	internal static double AddPrecise(double first, double second)
	{
		int firstPlaces = CountSignificantDecimals(first);
		int secondPlaces = CountSignificantDecimals(second);
		int places = (firstPlaces > secondPlaces) ? firstPlaces : secondPlaces;
		return RoundToSignificant(first + second, places);
	}

	/// <summary>
	/// Returns the ceiling of |log10(value)| carrying the sign of the logarithm, which rounds the
	/// magnitude away from zero. 1000 gives 3, 1500 gives 4 (log 3.18), 1 gives 0, 0.01 gives -2,
	/// and 0.05 gives -2 (log -1.30).
	/// </summary>
	internal static int RoundToIntSigned(double value)
	{
		double logarithm = SafeLog10(value);
		bool isPositive = true;
		if (logarithm < 0.0)
		{
			isPositive = false;
		}
		logarithm = Math.Abs(logarithm);
		int result = FloorToInt(logarithm);
		if ((double)result != logarithm)
		{
			result++;
		}
		if (!isPositive)
		{
			result = -result;
		}
		return result;
	}

	/// <summary>
	/// Converts a spreadsheet serial day number through DateTime.FromOADate. Serials above 2958466
	/// return DateTime.MaxValue instead of reaching FromOADate. In 1904 mode, 1462 days are added
	/// to move the serial onto the 1900 base.
	/// </summary>
	internal static DateTime ToDateTimeFromSerial(double serial, bool use1904)
	{
		if (serial > 2958466.0)
		{
			return DateTime.MaxValue;
		}
		if (use1904)
		{
			serial += 1462.0;
		}
		// The 1900 serial count includes the fictional 29 February 1900, and OLE Automation dates
		// do not. Serials below 60 therefore move up one day: serial 1 becomes OADate 2, which is
		// 1 January 1900, while serial 61 stays 1 March 1900.
		if (serial < 60.0)
		{
			serial += 1.0;
		}
		return DateTime.FromOADate(serial);
	}

	/// <summary>
	/// This is the inverse of ToDateTimeFromSerial. In 1904 mode it returns the day count from 1
	/// January 1904, and earlier dates give 0. In 1900 mode, dates after 1 March 1900 count from 30
	/// December 1899 and earlier dates from 31 December 1899, which leaves room for the fictional
	/// 29 February. 1 January 1900 gives 1 and 2 March 1900 gives 62.
	/// </summary>
	internal static double ToSerialDate(DateTime date, bool use1904)
	{
		if (use1904)
		{
			TimeSpan timeSpan = date - new DateTime(1904, 1, 1);
			double totalDays = timeSpan.TotalDays;
			if (totalDays < 0.0)
			{
				return 0.0;
			}
			return totalDays;
		}
		else
		{
			DateTime leapBugDate = new DateTime(1900, 3, 1);
			TimeSpan timeSpan = date - leapBugDate;
			DateTime origin;
			if (timeSpan.TotalDays > 0.0)
			{
				origin = new DateTime(1899, 12, 30);
			}
			else
			{
				origin = new DateTime(1899, 12, 31);
			}
			// A date later than 23:59:59.999 on 31 December 9999 returns -1.
			timeSpan = new DateTime(9999, 12, 31, 23, 59, 59, 999) - date;
			if (timeSpan.TotalDays < 0.0)
			{
				return -1.0;
			}
			timeSpan = date - origin;
			// Dates before the chosen origin return 0 instead of a negative serial.
			if (timeSpan.TotalDays < 0.0)
			{
				return 0.0;
			}
			double days = timeSpan.TotalDays;
			// Midnight on 1 Mar 1900 is exactly 0 days past leapBugDate, so it falls to the 31 Dec origin.
			// Adding one day here brings it to serial 61, in line with the later dates.
			if (date == leapBugDate)
			{
				days += 1.0;
			}
			return days;
		}
	}

	/// <summary>
	/// Succeeds only when the value's text matches the pooled pattern and int.TryParse also accepts
	/// it; the parsed number goes into result. Empty text returns false without touching result.
	/// Any other failure leaves result at 0, and an out-of-range number fails in TryParse. value
	/// must not be null.
	/// </summary>
	internal static bool TryParseIntegerText(object value, ref int result)
	{
		string text = value.ToString();

		Regex regex = new Regex(StringPool.Lookup(-188064849));
		if (text == string.Empty)
		{
			return false;
		}
		result = 0;
		if (regex.IsMatch(text) && int.TryParse(text, out result))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// If the Font constructor throws, for example because the family lacks the requested style,
	/// the style reported by the measurer from ImageTextHelper.CreateFont is used instead. A second
	/// failure propagates to the caller.
	/// </summary>
	internal static Font CreateFontSafe(string familyName, float size, FontStyle style)
	{
		Font font;
		try
		{
			font = new Font(familyName, size, style);
		}
		catch
		{
			TextMeasurer4 measurer = ImageTextHelper.CreateFont(familyName, style);
			font = new Font(familyName, size, measurer.Style());
		}
		return font;
	}

	internal static Font CloneFontWithName(Font font)
	{
		return CreateFontSafe(font.Name, font.Size, font.Style);
	}

	/// <summary>
	/// Uses a typographic format that also measures trailing spaces, so "a " measures wider than
	/// "a".
	/// </summary>
	public static SizeF MeasureText(Canvas canvas, string text, Font font, SizeF layoutArea)
	{
		StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		return MeasureTextWithFormat(canvas, text, font, layoutArea, stringFormat);
	}

	/// <summary>
	/// Null or empty text measures as zero width and one font line high. If MeasureString throws,
	/// SizeF.Empty is returned instead.
	/// </summary>
	public static SizeF MeasureTextWithFormat(Canvas canvas, string text, Font font, SizeF layoutArea, StringFormat format)
	{
		SizeF size;
		int fontHeight = font.Height;
		if (text == null || text.Length == 0)
		{
			return new SizeF(0f, (float)fontHeight);
		}
		try
		{
			size = canvas.MeasureString(text, font, layoutArea, format);
		}
		catch
		{
			size = SizeF.Empty;
		}
		return size;
	}

	/// <summary>
	/// Measures from font metrics rather than through GDI+. The text is split on newline
	/// characters, each line's width in points is converted to pixels, the widest line sets the
	/// width, and the height is the line height times the line count. Lines of 36 pt and 54 pt at
	/// 96 DPI give a width of 72 px. A carriage return stays in its line and is measured with it.
	/// </summary>
	public static SizeF MeasureMultilineText(Canvas canvas, string text, Font font, SizeF layoutArea)
	{
		if (text == null || text.Length == 0)
		{
			return new SizeF(0f, (float)font.Height);
		}
		SizeF result;
		try
		{
			TextMeasurer4 measurer = FontCatalog2.GetInstance().GetFontByName(font.Name, font.Style, false);
			string[] lines = text.Split(new char[]
			{
				'\n'
			});
			float maxWidth = 0f;
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				float lineWidth = measurer.GetTextWidth(line, font.Size) * DpiHelper.GetDpi() / 72f;

				if (lineWidth > maxWidth)
				{
					maxWidth = lineWidth;
				}
			}
			result = new SizeF(maxWidth, font.GetHeight() * (float)lines.Length);
		}
		catch
		{
			StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
			stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			SizeF size = new SizeF(0f, (float)font.Height);
			if (canvas != null)
			{
				size = canvas.MeasureString(text, font, layoutArea, stringFormat);
			}
			result = size;
		}
		return result;
	}

	/// <summary>
	/// Starts from the shape's own bounds. It enlarges them only for a one-character text in
	/// vertical anchor mode whose glyph is wider than the bounds: the width becomes the glyph
	/// width, and the height becomes the font height times the character count if that is taller.
	/// UpdateLayout runs before the empty-text check, so it runs even when the text is empty. Any
	/// exception returns the bounds unchanged.
	/// </summary>
	public static SizeF MeasureTextBlock(Shape2 shape)
	{
		string text = shape.GetText();
		Font font = shape.GetFont();
		SizeF bounds = new SizeF(shape.GetBounds().Width, shape.GetBounds().Height);
		bool isVertical = shape.model.GetAnchorMode() == AnchorMode.Vertical;
		shape.model.UpdateLayout();
		SizeF size = new SizeF(bounds.Width, bounds.Height);
		if (text == null || text.Length == 0)
		{
			return size;
		}
		SizeF result;
		try
		{
			TextMeasurer4 measurer = FontCatalog2.GetInstance().GetFontByName(font.Name, font.Style, false);
			string[] lines = text.Split(new char[]
			{
				'\n'
			});
			if (text.Length == 1)
			{
				float charWidth = measurer.GetTextWidth(lines[0][0].ToString(), font.Size) * DpiHelper.GetDpi() / 72f;
				if (isVertical && charWidth > bounds.Width)
				{
					size.Width = charWidth;
					float totalHeight = 0f;
					for (int i = 0; i < lines.Length; i++)
					{
						string line = lines[i];
						totalHeight += font.GetHeight() * (float)line.Length;
					}
					if (totalHeight > bounds.Height)
					{
						size.Height = totalHeight;
					}
				}
			}
			result = size;
		}
		catch
		{
			result = size;
		}
		return result;
	}

	/// <summary>
	/// Draws through TextLayoutEngine3 only when an item is given, the text contains CJK characters
	/// and the item's secondary-label font supports the text. It returns true when it drew the text
	/// and false when it drew nothing.
	/// </summary>
	public static bool TryDrawTextElement(Canvas canvas, string text, Rectangle bounds, FormattedItem item, Font font, Color color, TextAlignment2 horizontal, TextAlignment2 vertical, bool flag, bool wrap)
	{
		if (item != null && TextLayoutEngine3.ContainsCjk(text) && FontCatalog2.GetInstance().SupportsText(item.GetSecondaryLabel(), font.Style, text))
		{
			TextAlignmentSettings alignment = new TextAlignmentSettings();
			alignment.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(horizontal));
			alignment.VerticalAlignment(TextLayoutHelper.ToStringAlignment(vertical));
			ItemList6 styles = new ItemList6();
			styles.CreateStyle(text, font, color, new CellStyleData(), RangeMode.All, item.GetSecondNumber());
			TextLayoutEngine3 engine = new TextLayoutEngine3(bounds, alignment, styles, font, wrap, true);
			engine.styleSource = item;
			engine.Render(canvas, flag);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns whatever ImageDithering.DitherToBitmap produces for the bitmap. A null bitmap is
	/// returned as null.
	/// </summary>
	internal static Bitmap CopyBitmap(Bitmap bitmap)
	{
		if (bitmap == null)
		{
			return bitmap;
		}
		return ImageDithering.DitherToBitmap(bitmap);
	}

	/// <summary>
	/// Compares lengths first, then element by element. Both arrays must be non-null.
	/// </summary>
	internal static bool BytesEqual(byte[] first, byte[] second)
	{
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The stored value is unboxed as double, so it must be a boxed double. A null value gives 0.
	/// </summary>
	public static double ReadNumericSetting(string key, Condition condition)
	{
		object value = condition.GetSettings().GetValue(key);
		if (value != null)
		{
			return (double)value;
		}
		return 0.0;
	}

	/// <summary>
	/// Spacing is one fifth of the line height, rounded up to whole pixels and then rounded half
	/// up, with a floor of 2. A 17.3 line height becomes 18, and 18 * 0.2 = 3.6 gives 4. A 5 line
	/// height gives 1, which is raised to 2. A null font gives 0.
	/// </summary>
	public static int ComputeLineSpacing(Canvas canvas, Font font)
	{
		int spacing = 0;
		if (font != null)
		{
			spacing = RoundToInt(CeilingToInt(canvas.GetMetrics().GetLineHeight(font)) * 0.2f);
		}
		else
		{
			return 0;
		}
		if (spacing < 2)
		{
			return 2;
		}
		return spacing;
	}

	/// <summary>
	/// Copies a GDI+ font's bold, italic, strikeout and underline flags, its size and its family
	/// name into a new FontSpec with no workbook. Strikeout and underline become their single-line
	/// variants.
	/// </summary>
	internal static FontSpec ToFormatSettings(Font font)
	{
		FontSpec spec = new FontSpec((Workbook3)null, null, false);
		if ((font.Style & FontStyle.Bold) != 0)
		{
			spec.SetBold(true);
		}
		if ((font.Style & FontStyle.Italic) != 0)
		{
			spec.SetItalic(true);
		}
		if ((font.Style & FontStyle.Strikeout) != 0)
		{
			spec.SetStrikeout(BrushStyle.Single);
		}
		if ((font.Style & FontStyle.Underline) != 0)
		{
			spec.SetUnderline(TextAlignment.Single);
		}
		spec.SetSize((double)font.Size);
		spec.SetText(font.Name);
		return spec;
	}

	/// <summary>
	/// True when StringChecks finds Arabic or Hebrew characters in the text.
	/// </summary>
	internal static bool IsAddressLike(string text)
	{
		return StringChecks.HasArabic(text) || StringChecks.HasHebrew(text);
	}

	internal static bool IsStrictNumber(string text)
	{
		return StringChecks.HasArabic(text);
	}

	/// <summary>
	/// Splits text into TextRun2 entries for bidirectional layout. Null text, or text without
	/// Arabic or Hebrew when force is false, gives an empty list. When the pooled regex splits the
	/// text into several pieces, each non-empty piece is processed recursively with force set. A
	/// single piece containing Arabic or Hebrew becomes one run that is then merged and split into
	/// words. Runs matching FunctionPattern are reversed character by character, and in
	/// right-to-left direction parentheses are mirrored.
	/// </summary>
	internal static ArrayList SplitTextIntoRuns(string text, TextDirection2 direction, FontSpec font, bool force)
	{
		ArrayList runs = new ArrayList();
		TextRun2 run = null;
		bool hasArabic = false;
		if (text == null)
		{
			return runs;
		}
		hasArabic = StringChecks.HasArabic(text);
		if (!hasArabic && !StringChecks.HasHebrew(text) && !force)
		{
			return runs;
		}
		Regex regex = new Regex(StringPool.Lookup(-187705509));
		string[] lines = regex.Split(text);
		if (lines.Length > 1)
		{
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i] != string.Empty)
				{
					ArrayList lineRuns = SplitTextIntoRuns(lines[i], direction, font, true);
					runs.AddRange(lineRuns);
				}
				else if (lines[i] == string.Empty && i == lines.Length - 1)
				{
					// A trailing empty piece adds no runs and ends the loop.
					break;
				}
				// A run holding the pooled separator string follows every piece except the last,
				// so neighbouring pieces stay apart in the output.
				if (i != lines.Length - 1)
				{
					run = new TextRun2();
					run.Text = StringPool.Lookup(-187721542);
					run.Font = font;
					runs.Add(run);
				}
			}
			return runs;
		}
		if (!string.IsNullOrEmpty(text))
		{
			if (hasArabic || StringChecks.HasHebrew(text))
			{
				RunMerger merger = new RunMerger();
				TextRun2 wholeRun = new TextRun2();
				wholeRun.Text = text;
				wholeRun.Font = font;
				runs.Add(wholeRun);
				// Merge and SplitWords work on the runs list, which the loop below then reads.
				merger.Merge(runs, hasArabic, hasArabic);
				TextLayoutBase.SplitWords(runs, hasArabic);
				for (int i = 0; i < runs.Count; i++)
				{
					run = (TextRun2)runs[i];
					// A matching run is reversed in full, so "abc" becomes "cba".
					if (Regex.IsMatch(run.Text, FunctionPattern, RegexOptions.IgnoreCase))
					{
						string reversed = run.Text;
						char[] chars = reversed.ToCharArray();
						reversed = string.Empty;
						Array.Reverse(chars);
						for (int j = 0; j < chars.Length; j++)
						{
							char c = chars[j];
							reversed += c.ToString();
						}
						run.Text = reversed;
					}
					if (direction == TextDirection2.RightToLeft)
					{
						// A run containing '(' has each '(' replaced by ')'. Only a run with no
						// '(' has its ')' replaced by '('.
						if (run.Text.IndexOf('(') >= 0)
						{
							run.Text = run.Text.Replace('(', ')');
						}
						else if (run.Text.IndexOf(')') >= 0)
						{
							run.Text = run.Text.Replace(')', '(');
						}
					}
				}
			}
			else
			{
				// A piece without Arabic or Hebrew, reached through force, stays as one plain run.
				TextRun2 plainRun = new TextRun2();
				plainRun.Text = text;
				plainRun.Font = font;
				runs.Add(plainRun);
			}
		}
		return runs;
	}

	/// <summary>
	/// Adds one style per run to styles, each with the same font, color and flags, the whole range
	/// and offset 0.0.
	/// </summary>
	internal static void DrawRuns(ArrayList runs, ITextStyleCollection styles, Font font, Color color, IFlagSet flags)
	{
		for (int i = 0; i < runs.Count; i++)
		{
			TextRun2 run = (TextRun2)runs[i];
			styles.CreateStyle(run.Text, font, color, flags, RangeMode.All, 0.0);
		}
	}

	/// <summary>
	/// Loads image bytes, first converting any format that BiffStreamReader marks as needing
	/// conversion. EMF and WMF come back as loaded. A raster image is redrawn at screen DPI when
	/// ShouldRescale agrees: 600x300 px at 192 DPI on a 96 DPI screen becomes 300x150, after
	/// passing through ClampSize.
	/// </summary>
	internal static Image LoadImageFitted(byte[] data, SizeF targetSize)
	{
		float screenDpi = DpiHelper.GetDpi();
		ImageFormatCode imageType = BiffStreamReader.DetectFormat(data);
		if (BiffStreamReader.NeedsConversion(imageType))
		{
			data = BiffStreamReader.ConvertImage(data, imageType);
		}
		double imageDpi = BiffStreamReader.GetImageFormat(data).GetResolution();
		MemoryStream memoryStream = new MemoryStream(data);
		// GDI+ needs the source stream for as long as the image lives, so the stream stays open
		// for every image returned as loaded. It is closed only after the redraw into a new
		// bitmap.
		Image image = Image.FromStream(memoryStream);
		if (imageType == ImageFormatCode.Emf || imageType == ImageFormatCode.Wmf)
		{
			return image;
		}
		if (ShouldRescale(image.Size, targetSize, imageDpi, (double)screenDpi))
		{
			Size size = ClampSize(new Size((int)(screenDpi / imageDpi * image.Width), (int)(screenDpi / imageDpi * image.Height)));
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			Graphics graphics = Graphics.FromImage(bitmap);
			ImageTextHelper.ClearGraphics(graphics);
			RectangleF destRect = new RectangleF(0f, 0f, (float)bitmap.Width, (float)bitmap.Height);
			RectangleF srcRect = new RectangleF(0f, 0f, (float)image.Width, (float)image.Height);
			graphics.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
			image.Dispose();
			graphics.Dispose();
			memoryStream.Close();
			return bitmap;
		}
		return image;
	}

	/// <summary>
	/// Brings a size toward the 1 to 4096 pixel range for LoadImageFitted. A width below 1 becomes
	/// 1, with the height raised to at least 1 and capped at 4096. A height below 1 becomes 1 when
	/// the width is in range. When one side is over 4096 and the other is not too thin, the longer
	/// side becomes 4096 and the shorter is integer-divided by long &gt;&gt; 12: 8192x3000 uses
	/// factor 2 and becomes 4096x1500. A square over 4096 becomes 4096x4096, and sizes already in
	/// range return unchanged.
	/// </summary>
	internal static Size ClampSize(Size size)
	{
		int width = size.Width;
		int height = size.Height;
		if (width < 1)
		{
			if (height < 1)
			{
				return new Size(1, 1);
			}
			return new Size(1, Math.Min(height, 4096));
		}
		else if (width > 4096)
		{
			if (height == width)
			{
				return new Size(4096, 4096);
			}
			if (height > width)
			{
				int factor = height >> 12;
				if (width <= factor)
				{
					return new Size(2, height / (width >> 1));
				}
				return new Size(width / factor, 4096);
			}
			else
			{
				int factor = width >> 12;
				if (height <= factor)
				{
					return new Size(width / (height >> 1), 2);
				}
				return new Size(4096, height / factor);
			}
		}
		else
		{
			if (height < 1)
			{
				return new Size(width, 1);
			}
			if (height > 4096)
			{
				int factor = height >> 12;
				if (width <= factor)
				{
					return new Size(2, height / (width >> 1));
				}
				return new Size(width / factor, 4096);
			}
			else
			{
				return size;
			}
		}
	}

	/// <summary>
	/// Returns false for images smaller than 5 px on a side, for DPI below 10, and for DPI within 3
	/// of the screen DPI. For higher-DPI images it also returns false when scaling to screen DPI
	/// would leave the image more than 1 px narrower or shorter than targetSize. For 600x300 at 192
	/// DPI with a 400x100 target, the scaled width of 300 plus 1 is below 400, so the image is
	/// kept. Lower-DPI images outside the tolerance always rescale.
	/// </summary>
	private static bool ShouldRescale(Size imageSize, SizeF targetSize, double imageDpi, double screenDpi)
	{
		if (imageSize.Width < 5 || imageSize.Height < 5)
		{
			return false;
		}
		if (imageDpi < 10.0)
		{
			return false;
		}
		int tolerance = 3;
		if (imageDpi < screenDpi + tolerance)
		{
			if (imageDpi > screenDpi - tolerance)
			{
				return false;
			}
		}
		if (imageDpi > screenDpi + tolerance)
		{
			double scaledWidth = screenDpi / imageDpi * imageSize.Width;
			double scaledHeight = screenDpi / imageDpi * imageSize.Height;
			if (scaledWidth + 1.0 < (double)targetSize.Width)
			{
				return false;
			}
			if (scaledHeight + 1.0 < (double)targetSize.Height)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Chooses the rectangle a border borderWidth pixels wide is drawn in, based on that width in
	/// points. For a host that is not paused: below 0.75 pt the rectangle is the size minus 1 minus
	/// half the width; exactly 0.75 pt uses the host size; below 1.25 pt it is the size minus 1
	/// minus half of (width - 1); up to 1.5 pt the origin moves to 0.5; wider borders move the
	/// origin by half the width, truncated. At 96 DPI, 1 px is exactly 0.75 pt, and 3 px (2.25 pt)
	/// puts the origin at (1, 1).
	/// </summary>
	internal static RectangleF ComputeBorderRect(DocumentHost host, Size size, float borderWidth, bool useBorder)
	{
		RectangleF rectangle;
		if (!host.IsPaused())
		{
			float widthInPoints = PixelsToPoints(borderWidth);
			if ((double)widthInPoints < 0.75)
			{
				float width;
				float height;
				// A host with a fixed size uses its own width and height, each minus 1, instead of
				// the passed size.
				if (!host.HasFixedSize())
				{
					width = (float)(size.Width - 1) - borderWidth / 2f;
					height = (float)(size.Height - 1) - borderWidth / 2f;
				}
				else
				{
					width = host.Width - 1;
					height = host.Height - 1;
				}
				rectangle = new RectangleF(0f, 0f, width, height);
			}
			else if (widthInPoints == 0.75f)
			{
				rectangle = new RectangleF(0f, 0f, host.Width, host.Height);
			}
			else if ((double)widthInPoints < 1.25)
			{
				float width;
				float height;
				if (!host.HasFixedSize())
				{
					width = (float)(size.Width - 1) - (borderWidth - 1f) / 2f;
					height = (float)(size.Height - 1) - (borderWidth - 1f) / 2f;
				}
				else
				{
					width = host.Width;
					height = host.Height;
				}
				rectangle = new RectangleF(0f, 0f, width, height);
			}
			else if ((double)widthInPoints <= 1.5)
			{
				rectangle = new RectangleF(0.5f, 0.5f, host.Width, host.Height);
			}
			else
			{
				rectangle = new RectangleF((float)((int)(borderWidth / 2f)), (float)((int)(borderWidth / 2f)), host.Width, host.Height);
			}
		}
		else
		{
			// A paused host offsets the origin by exactly half the border width, with no rounding.
			rectangle = new RectangleF(borderWidth / 2f, borderWidth / 2f, host.Width, host.Height);
		}
		// When useBorder is false, every case above is replaced by the full passed size at the
		// origin.
		if (!useBorder)
		{
			rectangle = new RectangleF(0f, 0f, (float)size.Width, (float)size.Height);
		}
		return rectangle;
	}

	internal static bool IsRectInside(RectangleF inner, Rectangle outer)
	{
		RectangleF outerF = new RectangleF((float)outer.X, (float)outer.Y, (float)outer.Width, (float)outer.Height);
		return ContainsRectangle(inner, outerF);
	}

	/// <summary>
	/// Touching edges count as inside, so a rectangle contains itself.
	/// </summary>
	internal static bool ContainsRectangle(RectangleF inner, RectangleF outer)
	{
		return inner.Left >= outer.Left && inner.Right <= outer.Right && inner.Top >= outer.Top && inner.Bottom <= outer.Bottom;
	}

	internal static bool IsEmptyRectangle(Rectangle rectangle)
	{
		return IsEmptyRectangleF(new RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height));
	}

	internal static bool IsEmptyRectangleF(RectangleF rectangle)
	{
		return rectangle.Width <= 0f || rectangle.Height <= 0f;
	}

	internal static SizeF MeasureTextSize(Canvas canvas, bool useFallback, string text, Font font)
	{
		StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		return MeasureTextSizeWithFormat(canvas, useFallback, text, font, stringFormat);
	}

	internal static SizeF MeasureTextSizeWithFormat(Canvas canvas, bool useFallback, string text, Font font, StringFormat format)
	{
		// The layout area is about 2.1 billion in each direction, so the text is effectively
		// unbounded and RemeasureIfOverflow does not switch to GDI+.
		return MeasureTextWithFontFallback(canvas, useFallback, text, font, new SizeF(2.14748365E+09f, 2.14748365E+09f), format);
	}

	internal static SizeF MeasureTextWithBounds(Canvas canvas, bool useFallback, string text, Font font, SizeF layoutArea)
	{
		StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
		stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
		return MeasureTextWithFontFallback(canvas, useFallback, text, font, layoutArea, stringFormat);
	}

	/// <summary>
	/// With useFallback, the font is replaced by a family that can render the text, the text is
	/// measured with metric widths, and GDI+ remeasures only when that result exceeds the layout
	/// area. Without useFallback, GDI+ measures directly with the original font.
	/// </summary>
	internal static SizeF MeasureTextWithFontFallback(Canvas canvas, bool useFallback, string text, Font font, SizeF layoutArea, StringFormat format)
	{
		string name = FontCatalog2.GetInstance().ResolveFamilyName(font.Name);
		FontStyle style = font.Style;
		if (useFallback)
		{
			string familyName = ResolveFontFamily(text, name, style);
			if (name != familyName)
			{
				font = new Font(familyName, font.Size, style);
			}
			SizeF sizeF = MeasureMultilineText(canvas, text, font, layoutArea);
			sizeF = RemeasureIfOverflow(canvas, text, font, layoutArea, format, sizeF);
			return sizeF;
		}
		return MeasureTextWithFormat(canvas, text, font, layoutArea, format);
	}

	/// <summary>
	/// When the metric size is wider or taller than the layout area, canvas.MeasureString with the
	/// given format replaces it. Otherwise the metric size stands.
	/// </summary>
	private static SizeF RemeasureIfOverflow(Canvas canvas, string text, Font font, SizeF layoutArea, StringFormat format, SizeF measured)
	{
		SizeF result = measured;
		if (measured.Width > layoutArea.Width || measured.Height > layoutArea.Height)
		{
			result = canvas.MeasureString(text, font, layoutArea, format);
			return result;
		}
		return result;
	}

	/// <summary>
	/// Replaces one of six pooled theme aliases with the matching minor or major Latin, East Asian
	/// or complex-script font from themeFonts. Any other alias is kept as the name. A name that is
	/// still null or empty goes to themeFonts.ResolveFontName, with the major flag taken from the
	/// alias, and then to the pooled default family.
	/// </summary>
	internal static string ResolveFontAlias(string alias, ThemeFonts themeFonts)
	{
		bool isMajor = false;
		string fontName = alias;
		if (alias == StringPool.Lookup(-187705573))
		{
			fontName = themeFonts.MinorFonts.Latin;
		}
		else if (alias == StringPool.Lookup(-187705362))
		{
			fontName = themeFonts.MinorFonts.EastAsian;
		}
		else if (alias == StringPool.Lookup(-187705347))
		{
			fontName = themeFonts.MinorFonts.ComplexScript;
		}
		else if (alias == StringPool.Lookup(-187705408))
		{
			fontName = themeFonts.MajorFonts.Latin;
			isMajor = true;
		}
		else if (alias == StringPool.Lookup(-187705385))
		{
			fontName = themeFonts.MajorFonts.EastAsian;
			isMajor = true;
		}
		else if (alias == StringPool.Lookup(-187705382))
		{
			fontName = themeFonts.MajorFonts.ComplexScript;
			isMajor = true;
		}
		if (string.IsNullOrEmpty(fontName))
		{
			fontName = themeFonts.ResolveFontName(alias, isMajor);
			if (string.IsNullOrEmpty(fontName))
			{
				fontName = StringPool.Lookup(-187699756);
			}
		}
		return fontName;
	}

	/// <summary>
	/// Builds a GDI+ font for a FontSpec that can render the text. It tries, in order: the resolved
	/// spec family (empty becomes the pooled default), or for a FormattedItem that cannot render
	/// the text, the family from its display text; then a FontHandle and a plain Font of that
	/// family; then a warning through the options callback, the options' default font, and the
	/// SystemFontLookup fallbacks that support the text; and last the pooled default family. Any
	/// exception gives a Font named by the spec text, using the measurer's style.
	/// </summary>
	internal static Font CreateFontForItem(string text, FontSpec spec, RenderOptions5 options, string itemName)
	{
		string defaultFamily = StringPool.Lookup(-187699756);
		FontStyle style = GetFontStyle(spec);
		double size = spec.GetSize();
		FontProvider provider = FontCatalog2.GetInstance();
		string familyName = provider.ResolveFamilyName(spec.GetText());
		if (familyName == string.Empty)
		{
			familyName = defaultFamily;
		}
		FormattedItem item = spec as FormattedItem;
		if (item != null)
		{
			if (!provider.SupportsText(familyName, style, text))
			{
				familyName = provider.ResolveFamilyName(item.GetDisplayText(item.GetFormatId()));
			}
		}
		Font result;
		try
		{
			Font font = null;
			if (provider.SupportsText(familyName, style, text))
			{
				FontHandle handle = new FontHandle(familyName, (float)size, style);
				font = handle.ToFont(true);
				// A font is accepted only when the catalog resolves its name back to the requested
				// family, because GDI+ substitutes another family for one that is missing.
				if (provider.ResolveFamilyName(font.Name) == familyName)
				{
					return font;
				}
			}
			font = new Font(familyName, (float)size, style);
			if (provider.ResolveFamilyName(font.Name) == familyName)
			{
				return font;
			}
			if (options != null && options.GetWarningCallback() != null)
			{
				string message = DescribeFont(spec);
				if (itemName != null && itemName != string.Empty)
				{
					// The item name is added, between two pooled strings, only when itemName is
					// non-empty.
					message = message + StringPool.Lookup(-188064834) + itemName + StringPool.Lookup(-187794014);
				}
				ErrorRecord record = new ErrorRecord(ErrorKind2.Warning, message);
				options.GetWarningCallback().Warn(record);
			}
			if (options != null && options.GetDefaultFont() != null && provider.SupportsText(options.GetDefaultFont(), style, text))
			{
				FontHandle handle = new FontHandle(options.GetDefaultFont(), (float)size, style);
				return handle.ToFont(true);
			}
			string[] fallbackFamilies = SystemFontLookup.GetFallbackFonts(familyName);
			if (fallbackFamilies != null)
			{
				foreach (string fallbackFamily in fallbackFamilies)
				{
					if (provider.SupportsText(fallbackFamily, style, text))
					{
						FontHandle handle = new FontHandle(fallbackFamily, (float)size, style);
						return handle.ToFont(true);
					}
				}
			}
			familyName = defaultFamily;
			font = new Font(familyName, (float)size, style);
			if (provider.ResolveFamilyName(font.Name) == familyName)
			{
				return font;
			}
			FontHandle defaultHandle = new FontHandle(familyName, (float)size, style);
			result = defaultHandle.ToFont(true);
		}
		catch
		{
			TextMeasurer4 measurer = provider.GetFontByName(familyName, style, false);
			result = new Font(spec.GetText(), (float)size, measurer.Style());
		}
		return result;
	}

	/// <summary>
	/// Builds the warning text from pooled pieces. After the spec's name comes one piece when the
	/// style is neither bold nor italic, or else one piece for each of bold and italic that is set.
	/// A closing piece ends the text.
	/// </summary>
	private static string DescribeFont(FontSpec spec)
	{
		StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187887079));
		stringBuilder.Append(spec.GetText());
		FontStyle fontStyle = spec.GetStyle();
		if ((fontStyle & (FontStyle.Bold | FontStyle.Italic)) == 0)
		{
			stringBuilder.Append(StringPool.Lookup(-187825893));
		}
		else
		{
			if ((fontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				stringBuilder.Append(StringPool.Lookup(-187825913));
			}
			if ((fontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				stringBuilder.Append(StringPool.Lookup(-187825910));
			}
		}
		stringBuilder.Append(StringPool.Lookup(-187886856));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Returns familyName unchanged when the text has more than one word and any word matches the
	/// pooled regex, or when the catalog says the family supports the text. Otherwise it tries
	/// FontFallbackResolver, then any catalog family that covers the text, then the default name
	/// from DiagnosticLog.DefaultFonts. Null text is treated as empty.
	/// </summary>
	internal static string ResolveFontFamily(string text, string familyName, FontStyle style)
	{
		if (text == null)
		{
			text = string.Empty;
		}
		FontProvider provider = FontCatalog2.GetInstance();
		ArrayList words = TextLayoutBase.ExtractWords(text);
		if (words.Count > 1)
		{
			Regex regex = new Regex(StringPool.Lookup(-188070630));
			for (int i = 0; i < words.Count; i++)
			{
				string word = (string)words[i];
				if (regex.IsMatch(word))
				{
					return familyName;
				}
			}
		}
		string result = familyName;
		if (!provider.SupportsText(result, style, text))
		{
			FontFallbackResolver resolver = new FontFallbackResolver();
			string fallback = resolver.FindFallback(result, style, text);
			if (fallback == null)
			{
				TextMeasurer4 measurer = provider.GetFontByFamily(style, text);
				if (measurer != null)
				{
					result = measurer.FamilyName();
				}
				else
				{
					result = DiagnosticLog.DefaultFonts.GetDefaultName();
				}
			}
			else
			{
				result = fallback;
			}
		}
		return result;
	}

	/// <summary>
	/// Creates a new Font, with the same size and style, only when the resolved family differs.
	/// Otherwise the same instance is returned.
	/// </summary>
	internal static Font ResolveFontInstance(string text, Font font)
	{
		string name = FontCatalog2.GetInstance().ResolveFamilyName(font.Name);
		FontStyle style = font.Style;
		string familyName = ResolveFontFamily(text, name, style);
		if (name != familyName)
		{
			font = new Font(familyName, font.Size, style);
		}
		return font;
	}

	/// <summary>
	/// Scans a FormattedItem's entries in order and returns the first that is either East Asian or
	/// a Latin entry whose lower-cased name equals the pooled string. If none matches, or the spec
	/// is another type, it returns the pooled default label.
	/// </summary>
	internal static string GetDisplayLabel(FontSpec spec)
	{
		if (spec is FormattedItem)
		{
			KindCollection entries = ((FormattedItem)spec).EnsureEntries();
			for (int i = 0; i < entries.Count; i++)
			{
				if (entries[i].GetKind() == ShapeKind3.Latin && entries[i].Name.ToLower() == StringPool.Lookup(-188064894))
				{
					return entries[i].Name;
				}
				if (entries[i].GetKind() == ShapeKind3.EastAsian)
				{
					return entries[i].Name;
				}
			}
		}
		return StringPool.Lookup(-187852745);
	}

	/// <summary>
	/// Slot 0 holds the trimmed East Asian name, and slot 1 the Latin or complex-script name. A
	/// later entry of the same kind overwrites an earlier one, and a kind that never appears leaves
	/// its slot null.
	/// </summary>
	internal static string[] ExtractTrimmedPair(KindCollection entries)
	{
		string[] pair = new string[2];
		for (int i = 0; i < entries.Count; i++)
		{
			switch (entries[i].GetKind())
			{
				case ShapeKind3.EastAsian:
					pair[0] = entries[i].Name.Trim();
					break;
				case ShapeKind3.Latin:
				case ShapeKind3.ComplexScript:
					pair[1] = entries[i].Name.Trim();
					break;
			}
		}
		return pair;
	}

	/// <summary>
	/// Only a FormattedItem resolves, through its format id with the major flag off. Every other
	/// spec gives null.
	/// </summary>
	internal static string ResolveLinkTarget(ThemeFonts themeFonts, FontSpec spec)
	{
		if (spec is FormattedItem)
		{
			return themeFonts.ResolveFontName(((FormattedItem)spec).GetFormatId(), false);
		}
		return null;
	}

	/// <summary>
	/// A missing or empty stream gives null, and an empty stream is closed first. Otherwise the
	/// stream stays open inside the returned Image, as GDI+ requires.
	/// </summary>
	internal static Image LoadImageFromSource(AnnotationField field)
	{
		Stream stream = OpenSourceStream(field);
		if (stream == null || stream.Length == 0L)
		{
			if (stream != null)
			{
				stream.Close();
			}
			return null;
		}
		return Image.FromStream(stream);
	}

	internal static Stream OpenSourceStream(AnnotationField field)
	{
		if (field == null)
		{
			return null;
		}
		return field.OpenStream();
	}

	/// <summary>
	/// Shifts the RGB of every pixel that is not fully transparent by 190 times brightness / 100,
	/// truncated and clamped to 0..255, and sets its alpha to 255. Brightness 50 adds 95, so 200
	/// becomes 255 and 100 becomes 195. A zero width or height returns the input unchanged;
	/// otherwise the new bitmap from ImageTextHelper.ToBitmap is returned.
	/// </summary>
	internal static Image ApplyBrightness(Image image, int width, int height, double brightness)
	{
		if (width == 0 || height == 0)
		{
			return image;
		}
		Bitmap bitmap = ImageTextHelper.ToBitmap(image, width, height);
		PixelAccessor pixels = new PixelAccessor(bitmap);
		pixels.Lock();
		for (int x = pixels.GetWidth() - 1; x >= 0; x--)
		{
			for (int y = pixels.GetHeight() - 1; y >= 0; y--)
			{
				Color color = pixels.GetPixel(x, y);
				if (color.A != 0)
				{
					double offset = 190.0 * (brightness / 100.0);
					int red = color.R + (int)offset;
					red = Math.Max(0, Math.Min(red, 255));
					int green = color.G + (int)offset;
					green = Math.Max(0, Math.Min(green, 255));
					int blue = color.B + (int)offset;
					blue = Math.Max(0, Math.Min(blue, 255));
					pixels.SetPixel(x, y, 255, red, green, blue);
				}
			}
		}
		pixels.Unlock();
		return bitmap;
	}

	/// <summary>
	/// Stretches each channel around mid-grey by (100 + contrast) / 100, clamped to 0..255, and
	/// keeps alpha. Contrast 50 gives a factor of 1.5: red 204 is 0.8, minus 0.5 is 0.3, times 1.5
	/// is 0.45, plus 0.5 is 0.95, and times 255 gives 242. Contrast -100 gives a factor of 0, so
	/// every channel becomes 127.
	/// </summary>
	internal static Image ApplyContrast(Image image, int width, int height, double contrast)
	{
		if (width == 0 || height == 0)
		{
			return image;
		}
		Bitmap bitmap = ImageTextHelper.ToBitmap(image, width, height);
		PixelAccessor pixels = new PixelAccessor(bitmap);
		pixels.Lock();
		contrast = (100.0 + contrast) / 100.0;
		for (int y = 0; y < pixels.GetHeight(); y++)
		{
			for (int x = 0; x < pixels.GetWidth(); x++)
			{
				Color color = pixels.GetPixel(x, y);
				double alpha = (double)color.A;
				double red = (double)color.R / 255.0;
				red -= 0.5;
				red *= contrast;
				red += 0.5;
				red *= 255.0;
				if (red > 255.0)
				{
					red = 255.0;
				}
				else if (red < 0.0)
				{
					red = 0.0;
				}
				double green = (double)color.G / 255.0;
				green -= 0.5;
				green *= contrast;
				green += 0.5;
				green *= 255.0;
				if (green > 255.0)
				{
					green = 255.0;
				}
				else if (green < 0.0)
				{
					green = 0.0;
				}
				double blue = (double)color.B / 255.0;
				blue -= 0.5;
				blue *= contrast;
				blue += 0.5;
				blue *= 255.0;
				if (blue > 255.0)
				{
					blue = 255.0;
				}
				else if (blue < 0.0)
				{
					blue = 0.0;
				}
				pixels.SetPixel(x, y, (int)alpha, (int)red, (int)green, (int)blue);
			}
		}
		pixels.Unlock();
		return bitmap;
	}

	/// <summary>
	/// Writes the luma of each pixel, weighted 0.299, 0.587 and 0.114, into all three channels and
	/// keeps alpha. A luma of exactly 0 is stored as 255 instead.
	/// </summary>
	internal static Bitmap ToGrayscale(Image image, int width, int height)
	{
		Bitmap bitmap = ImageTextHelper.ToBitmap(image, width, height);
		PixelAccessor pixels = new PixelAccessor(bitmap);
		pixels.Lock();
		for (int y = 0; y < pixels.GetHeight(); y++)
		{
			for (int x = 0; x < pixels.GetWidth(); x++)
			{
				Color color = pixels.GetPixel(x, y);
				byte gray = (byte)(0.299 * (double)color.R + 0.587 * (double)color.G + 0.114 * (double)color.B);
				if (gray == 0)
				{
					gray = byte.MaxValue;
				}
				pixels.SetPixel(x, y, (int)color.A, (int)gray, (int)gray, (int)gray);
			}
		}
		pixels.Unlock();
		return bitmap;
	}

	/// <summary>
	/// True when the font name contains any of five pooled substrings, using string.IndexOf, which
	/// is case-sensitive.
	/// </summary>
	internal static bool IsSymbolFont(Font font)
	{
		bool result = false;
		if (-1 < font.Name.IndexOf(StringPool.Lookup(-188064878)) || (-1 < font.Name.IndexOf(StringPool.Lookup(-188070514)) || -1 < font.Name.IndexOf(StringPool.Lookup(-187825944)) || -1 < font.Name.IndexOf(StringPool.Lookup(-188081555)) || -1 < font.Name.IndexOf(StringPool.Lookup(-188065183))))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// For text whose font is a FormattedItem, finds stretches of characters that the main family
	/// has no glyph for. Each stretch gets the first other entry family that contains all of its
	/// characters, applied through ApplyFont. Returns false when the spec is not a FormattedItem or
	/// its family has no measurer. Code points 10 and 13 are skipped.
	/// </summary>
	internal static bool ApplyFontRuns(StyledText styledText)
	{
		if (styledText == null)
		{
			return false;
		}
		string text = styledText.GetText();
		FontSpec spec = styledText.GetFont();
		FontStyle fontStyle = GetFontStyle(spec);
		FlagSet4 flags = new FlagSet4();
		FormattedItem item = spec as FormattedItem;
		if (item == null)
		{
			return false;
		}
		FontProvider provider = FontCatalog2.GetInstance();
		string familyName = provider.ResolveFamilyName(spec.GetText());
		TextMeasurer4 measurer = provider.GetFont(familyName, fontStyle, false);
		if (measurer == null)
		{
			return false;
		}
		int runStart = 0;
		int missingCount = 0;
		IndexRange2[] ranges = CharMapper.GetInstance().Map(text);
		for (int i = 0; i < ranges.Length; i++)
		{
			int code = ranges[i].Start;
			if (code == 10 || code == 13)
			{
				continue;
			}
			if (measurer.Glyphs().Contains(code))
			{
				if (missingCount != 0)
				{
					int skipped = 0;
					// The stretch ends just before the current supported character, so it starts
					// missingCount positions back.
					runStart = i - missingCount;
					string run = text.Substring(runStart, missingCount);
					foreach (KindBase entry in item.EnsureEntries())
					{
						if (entry.Name == familyName)
						{
							skipped++;
						}
						else if (provider.ContainsAllCharacters(entry.Name, fontStyle, run, false))
						{
							FontSpec runFont = new FontSpec(styledText.Workbook, null, true);
							runFont.SetCaption(entry.Name);
							runFont.SetCharSize((double)item.GetCharSize());
							// The flag is set on the shared flags object before ApplyFont, and it
							// stays set for every later stretch.
							flags.Flag26(true);
							styledText.ApplyFont(runStart, missingCount, runFont, flags);
							break;
						}
						else
						{
							skipped++;
						}
					}
					// If every entry was skipped, either because it is the main family or because
					// it cannot cover the stretch, no font fits and the method returns false.
					if (item.EnsureEntries().Count <= skipped)
					{
						return false;
					}
					missingCount = 0;
				}
			}
			else
			{
				missingCount++;
			}
		}
		return true;
	}

	internal static FontStyle GetFontStyle(FontSpec spec)
	{
		FontStyle fontStyle = FontStyle.Regular;
		if (spec.IsBold())
		{
			fontStyle |= FontStyle.Bold;
		}
		if (spec.IsItalic())
		{
			fontStyle |= FontStyle.Italic;
		}
		if (spec.IsStrikeout())
		{
			fontStyle |= FontStyle.Strikeout;
		}
		// Any underline kind other than None maps to FontStyle.Underline.
		if (spec.GetUnderline() != TextAlignment.None)
		{
			fontStyle |= FontStyle.Underline;
		}
		return fontStyle;
	}

	/// <summary>
	/// Blends each channel toward the tint, weighted by the pixel's luma, and keeps alpha. A white
	/// pixel (luma 255) takes the tint fully and a black pixel keeps its colour. An empty tint
	/// returns the input image unchanged.
	/// </summary>
	internal static Image TintImage(Image image, Color tint)
	{
		if (tint.IsEmpty)
		{
			return image;
		}
		Bitmap bitmap = ImageTextHelper.ToBitmap(image, image.Width, image.Height);
		PixelAccessor pixels = new PixelAccessor(bitmap);
		pixels.Lock();
		for (int y = 0; y < pixels.GetHeight(); y++)
		{
			for (int x = 0; x < pixels.GetWidth(); x++)
			{
				Color color = pixels.GetPixel(x, y);
				byte gray = (byte)(0.299 * (double)color.R + 0.587 * (double)color.G + 0.114 * (double)color.B);
				byte red = BlendChannel((int)color.R, (int)tint.R, (int)gray);
				byte green = BlendChannel((int)color.G, (int)tint.G, (int)gray);
				byte blue = BlendChannel((int)color.B, (int)tint.B, (int)gray);
				pixels.SetPixel(x, y, (int)color.A, (int)red, (int)green, (int)blue);
			}
		}
		pixels.Unlock();
		return bitmap;
	}

	/// <summary>
	/// Uses integer arithmetic that truncates toward zero: source 200, target 0 and weight 128 give
	/// 200 - 100 = 100, clamped to a byte.
	/// </summary>
	private static byte BlendChannel(int source, int target, int weight)
	{
		source += weight * (target - source) / 255;
		return (byte)Math.Max(0, Math.Min(255, source));
	}

	/// <summary>
	/// Only a FormattedItem supplies a value, through GetSecondNumber. Every other spec gives 0.
	/// </summary>
	internal static double GetBorderWidth(FontSpec spec)
	{
		double result = 0.0;
		if (spec is FormattedItem)
		{
			result = ((FormattedItem)spec).GetSecondNumber();
		}
		return result;
	}
}
