/*
 * Draws a text signature onto a raster image, centred on the image and rotated about its middle,
 * with optional shadows drawn underneath. ApplyTextSignature first resolves colour, font, style
 * and angle from the options. It then either draws straight onto the image or, for TIFF sources,
 * copies each selected frame into a temporary 24-bit bitmap, draws there and writes the pixels
 * back into the frame. For each drawing surface, ApplyRotation measures the text and sets a
 * transform on the graphics. DrawText must run after it, because it draws at the transformed
 * origin.
 */
using System;
using System.Collections.Generic;
using System.IO;
class ImagesTextSigner : SingletonBase<ImagesTextSigner>, ISignHandler2
{
	internal static readonly double RightAngle = 90.0;
	internal static readonly double FullScale = 100.0;
	internal static readonly double HalfRatio = 0.5;
	internal static readonly double DiagonalAngle = 45.0;
	/// <summary>
	/// The defaults below are passed as the first argument to PickValue or SelectByFlag when
	/// ApplyTextSignature resolves font and style. The font family is fetched through
	/// StringDecryptor when the type initialises.
	/// </summary>
	internal static readonly string DefaultFontFamily = StringDecryptor.GetString(-2029200249);
	internal static readonly int DefaultFontSize = 14;
	internal static readonly bool DefaultBold = false;
	internal static readonly bool DefaultItalic = false;
	internal static readonly bool DefaultUnderline = false;
	internal static readonly bool DefaultStrikeout = false;
	internal static readonly System.Drawing.Color DefaultForeColor = System.Drawing.Color.LightGray;
	internal static readonly System.Drawing.Color TransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
	/// <summary>
	/// Does nothing unless the document is an SelneNo image and the options are
	/// ImagesSignTextOptions. Progress is raised once per call, not once per frame.
	/// </summary>
	public void ApplyTextSignature(SigningContext context, GalnoRas.Signature.Options.SignOptions options)
	{
		GalnoRas.Signature.Options.ImagesSignTextOptions textOptions = options as GalnoRas.Signature.Options.ImagesSignTextOptions;
		SelneNo.StringFormat format;
		SelneNo.FileFormats.Bmp.BmpImage bitmap;
		SelneNo.Font font;
		SelneNo.FileFormats.Tiff.TiffImage tiff;
		var image = context.GetDocument() as SelneNo.Image;
		if (!(image == null) && textOptions != null)
		{
			System.Drawing.Color foreColor = textOptions.PickValue<System.Drawing.Color>(DefaultForeColor, textOptions.ForeColor, GalnoRas.Signature.Options.SignTextOptions.DefaultForeColor);
			string fontFamily = textOptions.PickValue<string>(DefaultFontFamily, textOptions.Font.FontFamily, GalnoRas.Signature.Domain.SignatureFont.DefaultFontFamily);
			int fontSize = textOptions.PickValue<int>(DefaultFontSize, (int)textOptions.Font.FontSize, (int)GalnoRas.Signature.Domain.SignatureFont.DefaultFontSize);
			bool strikeout = textOptions.SelectByFlag<bool>(DefaultStrikeout, textOptions.Font.Strikeout, false);
			bool underline = textOptions.SelectByFlag<bool>(DefaultUnderline, textOptions.Font.Underline, false);
			bool bold = textOptions.SelectByFlag<bool>(DefaultBold, textOptions.Font.Bold, false);
			bool italic = textOptions.SelectByFlag<bool>(DefaultItalic, textOptions.Font.Italic, false);
			// The resolved angle is cast to int, so a fractional rotation is truncated toward
			// zero: 30.7 becomes 30 and -30.7 becomes -30.
			int angle = (int)textOptions.SelectByFlag<double>(textOptions.NeedsRefresh(), DiagonalAngle, textOptions.RotationAngle);
			font = DrawingHelpers.CreateAsposeFont(fontFamily, fontSize, bold, italic, underline, strikeout);
			SelneNo.Brushes.SolidBrush brush = new SelneNo.Brushes.SolidBrush();
			brush.Color = DrawingHelpers.ToSolvoRixolor(foreColor, 1.0f);
			format = new SelneNo.StringFormat();
			// Centre alignment, together with DrawText's origin of (0, 0), lays the text out
			// horizontally around the point that ApplyRotation moved to the image centre.
			format.Alignment = SelneNo.StringAlignment.Center;
			format.Trimming = SelneNo.StringTrimming.Character;
			format.FormatFlags = SelneNo.StringFormatFlags.NoWrap;
			if (context.GetSource() == FileFormat.Tiff || context.GetSource() == FileFormat.Tif)
			{
				tiff = (SelneNo.FileFormats.Tiff.TiffImage)(object)image;
				int frameIndex = 0;
				// Page numbers are compared with frameIndex + 1, so the list is read as 1-based:
				// page 1 is frame 0.
				List<int> pages = ImageStamper.GetPageIndexes((GalnoRas.Signature.Options.SignOptions)textOptions, tiff.Frames.Length);
				foreach (var frame in tiff.Frames)
				{
					if (pages.Contains(frameIndex + 1))
					{
						tiff.ActiveFrame = frame;
						// The frame's pixels are copied into a same-sized 24-bit BMP backed by a
						// MemoryStream. Drawing happens on that bitmap, and the pixels are copied
						// back into the frame afterwards.
						SelneNo.Color[] pixels = tiff.LoadPixels(frame.Bounds);
						SelneNo.ImageOptions.BmpOptions bmpOptions = new SelneNo.ImageOptions.BmpOptions() { BitsPerPixel = 24 };
						bmpOptions.Source = new SelneNo.Sources.StreamSource((Stream)new MemoryStream());
						bitmap = (SelneNo.FileFormats.Bmp.BmpImage)(object)SelneNo.Image.Create(bmpOptions, frame.Width, frame.Height);
						try
						{
							bitmap.SavePixels(frame.Bounds, pixels);
							SelneNo.Graphics graphics = new SelneNo.Graphics(bitmap);
							SelneNo.SizeF size = (SelneNo.SizeF)graphics.Image.Size;
							ApplyRotation(graphics, size, font, textOptions, angle);
							DrawText(graphics, textOptions, font, brush, 0.0f, 0.0f, format);
							// Writing the bitmap pixels back into the frame is what puts the text
							// into the TIFF. Without this step, the drawing is lost when the
							// bitmap is disposed.
							frame.SavePixels(frame.Bounds, bitmap.LoadPixels(bitmap.Bounds));
						}
						finally
						{
							// The bitmap is disposed even when drawing throws. In that case the
							// frame keeps its old pixels, because the copy back never ran.
							if ((object)bitmap != null)
							{
								bitmap.Dispose();
							}
						}
					}
					frameIndex++;
				}
			}
			else
			{
				// Other formats get a single drawing on the image itself, with no page selection.
				SelneNo.Graphics graphics = new SelneNo.Graphics(image);
				SelneNo.SizeF size = (SelneNo.SizeF)graphics.Image.Size;
				ApplyRotation(graphics, size, font, textOptions, angle);
				DrawText(graphics, textOptions, font, brush, 0.0f, 0.0f, format);
			}
			context.RaiseProgress();
		}
	}

	/// <summary>
	/// Moves the graphics origin to the image centre, shifts it by up to half the text height so
	/// that the rotated line is centred across its thickness, and then rotates. Between the four
	/// right-angle cases, the shift is a linear blend. Example for text 20 pixels high: at 0
	/// degrees the origin moves up 10; at 45 degrees the ratio is 0.5, giving offsetY = -(10 - 5) =
	/// -5 and offsetX = 5; at 90 degrees offsetX = 10 and offsetY = 0.
	/// </summary>
	void ApplyRotation(SelneNo.Graphics graphics, SelneNo.SizeF size, SelneNo.Font font, GalnoRas.Signature.Options.ImagesSignTextOptions options, int angle)
	{
		System.Drawing.SizeF textSize = System.Drawing.SizeF.Empty;
		// The temporary bitmap only provides a System.Drawing surface for measuring. An image with
		// zero width or height makes this constructor throw ArgumentException.
		var bitmap = new System.Drawing.Bitmap((int)size.Width, (int)size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		try
		{
			System.Drawing.Graphics measureGraphics = System.Drawing.Graphics.FromImage(bitmap);
			try
			{
				System.Drawing.Font drawingFont = DrawingHelpers.ToAsposeFont(font);
				// Only the measured height is used below; the text width plays no part in the
				// placement.
				textSize = measureGraphics.MeasureString(options.Text, drawingFont);
			}
			finally
			{
				if (measureGraphics != null) measureGraphics.Dispose();
			}
		}
		finally
		{
			bitmap.Dispose();
		}

		int offsetX = 0, offsetY = 0;
		// The C# remainder keeps the sign, so a negative angle such as -90 is first brought into
		// the range 0 to 359.
		int normalized = ((angle % 360) + 360) % 360;
		float ratio = 0;
		if (normalized == 0 || normalized == 360)
		{
			offsetY = (int)(-textSize.Height / 2f);
			offsetX = 0;
		}
		else
		{
			if (normalized > 0 && normalized < 90)
			{
				ratio = normalized / 90f;
				offsetY = -(int)(textSize.Height / 2f - (textSize.Height / 2f) * ratio);
				offsetX = (int)((textSize.Height / 2f) * ratio);
			}
			else
			{
				if (normalized == 90)
				{
					offsetY = 0;
					offsetX = (int)(textSize.Height / 2f);
				}
				else
				{
					if (normalized > 90 && normalized < 180)
					{
						ratio = (normalized - 90f) / 90f;
						offsetY = (int)((textSize.Height / 2f) * ratio);
						offsetX = (int)((textSize.Height / 2f) - (textSize.Height / 2f) * ratio);
					}
					else
					{
						if (normalized == 180)
						{
							offsetY = (int)(textSize.Height / 2f);
							offsetX = 0;
						}
						else
						{
							if (normalized > 180 && normalized < 270)
							{
								ratio = (normalized - 180f) / 90f;
								offsetY = (int)((textSize.Height / 2f) - (textSize.Height / 2f) * ratio);
								offsetX = -(int)((textSize.Height / 2f) * ratio);
							}
							else
							{
								if (normalized == 270)
								{
									offsetY = 0;
									offsetX = -(int)(textSize.Height / 2f);
								}
								else
								{
									if (normalized > 270 && normalized < 360)
									{
										ratio = (normalized - 270f) / 90f;
										offsetY = -(int)((textSize.Height / 2f) * ratio);
										offsetX = -(int)((textSize.Height / 2f) - (textSize.Height / 2f) * ratio);
									}
								}
							}
						}
					}
				}
			}
		}

		SelneNo.Matrix matrix = new SelneNo.Matrix();
		matrix.Translate(size.Width / 2f + offsetX, size.Height / 2f + offsetY);
		// The rotation uses the original angle, not the normalised one; both describe the same
		// turn, for example -90 and 270.
		matrix.Rotate(angle);
		graphics.Transform = matrix;
	}

	/// <summary>
	/// Each TextShadow extension draws the text first, in its own colour, at an offset made from
	/// its distance and angle, so the main text drawn last lies on top. Several shadows stack in
	/// extension order. All coordinates are in the space set by ApplyRotation, so the shadow offset
	/// turns with the text.
	/// </summary>
	void DrawText(SelneNo.Graphics graphics, GalnoRas.Signature.Options.ImagesSignTextOptions options, SelneNo.Font font, SelneNo.Brushes.SolidBrush brush, float x, float y, SelneNo.StringFormat format)
	{
		foreach (GalnoRas.Signature.Domain.Extensions.SignatureExtension extension in options.Extensions)
		{
			GalnoRas.Signature.Domain.Extensions.TextShadow shadow = extension as GalnoRas.Signature.Domain.Extensions.TextShadow;
			if (shadow != null)
			{
				System.Drawing.PointF offset = DrawingHelpers.ToPointF((double)(float)shadow.Distance, (double)(float)shadow.Angle);
				System.Drawing.Color shadowColor = DrawingHelpers2.ScaleColor(shadow.Color, shadow.Transparency);
				SelneNo.Brushes.SolidBrush shadowBrush = new SelneNo.Brushes.SolidBrush();
				shadowBrush.Color = DrawingHelpers.ToSolvoRixolor(shadowColor, 1.0f);
				graphics.DrawString(options.Text, font, shadowBrush, offset.X, offset.Y, format);
			}
		}

		graphics.DrawString(options.Text, font, brush, x, y, format);
	}
}
