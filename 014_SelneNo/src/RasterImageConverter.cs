/*
 * Moves between GDI+ images and CMX raster images. It can resize an image with high-quality
 * settings and build a bitmap from CMX pixels plus an optional 8-bit alpha mask. It can also
 * expand a 1-bit CMX image into two colours and pack a bitmap into 24-bit CMX rows padded to 4
 * bytes. Pixel access goes through LockBits and raw pointers, assuming 4 bytes per pixel in the
 * new bitmaps.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal static class RasterImageConverter
{
	public static Image Resize(Image img, Size targetSize, InterpolationMode interpalationMode)
	{
		Rectangle Value = new Rectangle(0, 0, targetSize.Width, targetSize.Height);
		Bitmap Value2 = new Bitmap(targetSize.Width, targetSize.Height);
		// A zero resolution in the source is replaced by 300 DPI.
		float Value3 = ((img.HorizontalResolution != 0f) ? img.HorizontalResolution : 300f);
		float Value4 = ((img.VerticalResolution != 0f) ? img.VerticalResolution : 300f);
		Value2.SetResolution(Value3, Value4);
		using (Graphics graphics = Graphics.FromImage(Value2))
		{
			// SourceCopy makes drawn pixels, including their alpha, replace the target's pixels
			// instead of blending with them.
			graphics.CompositingMode = CompositingMode.SourceCopy;
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.InterpolationMode = interpalationMode;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
			using (ImageAttributes attributes = new ImageAttributes())
			{
				// Mirrored tiling gives edge pixels neighbours from the image itself during
				// interpolation, which avoids faded borders.
				attributes.SetWrapMode(WrapMode.TileFlipXY);
				graphics.DrawImage(img, Value, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attributes);
			}
		}
		return Value2;
	}

	public static Image ToBitmap(CmxRasterImage[] images, double opacity)
	{
		if (images == null || images.Length == 0)
		{
			return null;
		}
		// The second image is used as a mask only if it is flagged IsMask.
		CmxRasterImage Value = ((images.Length > 1 && images[1].IsMask) ? images[1] : null);
		return ToBitmap(images[0], Value, opacity);
	}

	public unsafe static Image ToBicolorBitmap(CmxRasterImage image, Color background, Color foreground)
	{
		if (image == null || image.RawData == null)
		{
			return null;
		}
		// Bitmap(int, int) creates a 32-bit ARGB bitmap, so each pixel is written as B, G, R and a
		// fully opaque alpha.
		Bitmap Value = new Bitmap((int)image.Width, (int)image.Height);
		int Info = 0;
		BitmapData Value2 = Value.LockBits(new Rectangle(0, 0, Value.Width, Value.Height), ImageLockMode.ReadWrite, Value.PixelFormat);
		int Info3 = Image.GetPixelFormatSize(Value.PixelFormat) / 8;
		int Info4 = Value2.Height;
		int Info5 = Value2.Width * Info3;
		byte* value_5 = (byte*)Value2.Scan0.ToPointer();
		for (int Value3 = 0; Value3 < Info4; Value3++)
		{
			byte* value_6 = value_5 + Value3 * Value2.Stride;
			for (int Value4 = 0; Value4 < Info5; Value4 += Info3)
			{
				// Source bits are read continuously across rows with no per-row padding, starting
				// from the lowest bit of each byte. A first byte of 0x05 makes pixels 0 and 2
				// foreground.
				Color Value5 = GetBicolorPixel(image, background, foreground, ref Info);
				value_6[Value4] = Value5.B;
				value_6[Value4 + 1] = Value5.G;
				value_6[Value4 + 2] = Value5.R;
				value_6[Value4 + 3] = byte.MaxValue;
			}
		}
		Value.UnlockBits(Value2);
		return Value;
	}

	public unsafe static CmxRasterImage ToCmxRasterImage(Image image)
	{
		CmxRasterImage Value = new CmxRasterImage
		{
			ColorModel = 1u,
			Width = (uint)image.Width,
			Height = (uint)image.Height
		};
		Bitmap Value2 = ((!(image is Bitmap)) ? new Bitmap(image) : ((Bitmap)image));
		BitmapData Value3 = Value2.LockBits(new Rectangle(0, 0, Value2.Width, Value2.Height), ImageLockMode.ReadWrite, Value2.PixelFormat);
		int Value4 = Image.GetPixelFormatSize(Value2.PixelFormat) / 8;
		int Info_3 = Value3.Height;
		int Info_4 = Value3.Width * Value4;
		Value.BitsPerPixel = 24u;
		// Rows are rounded up to a multiple of 4 bytes: width 5 gives 15 bytes, padded to 16.
		Value.BytesPerLine = (uint)((Value3.Width * 3 + 3) / 4 * 4);
		Value.RawData = new byte[Info_3 * (int)Value.BytesPerLine];
		byte* Value5 = (byte*)Value3.Scan0.ToPointer();
		int Value6 = 0;
		for (int Value7 = 0; Value7 < Info_3; Value7++)
		{
			byte* Value8 = Value5 + Value7 * Value3.Stride;
			for (int Value9 = 0; Value9 < Info_4; Value9 += Value4)
			{
				// Copies the first three bytes of each source pixel in memory order and drops any
				// fourth byte.
				Value.RawData[Value6++] = Value8[Value9];
				Value.RawData[Value6++] = Value8[Value9 + 1];
				Value.RawData[Value6++] = Value8[Value9 + 2];
			}
			// Each row starts on a multiple of 4, so padding the running index to the next
			// multiple of 4 lands on the next row's start.
			int Value10 = Value6 % 4;
			if (Value10 > 0)
			{
				Value6 += 4 - Value10;
			}
		}
		Value2.UnlockBits(Value3);
		if (Value2 != image)
		{
			// Only the temporary copy made for a non-Bitmap input is disposed. The caller's image
			// is left open.
			Value2.Dispose();
		}
		return Value;
	}

	public unsafe static Image ToBitmap(CmxRasterImage image, CmxRasterImage mask, double opacity)
	{
		if (image == null || image.RawData == null)
		{
			return null;
		}
		Bitmap Value = new Bitmap((int)image.Width, (int)image.Height);
		if (image.ColorPalette == null)
		{
			BitmapData Value2 = Value.LockBits(new Rectangle(0, 0, Value.Width, Value.Height), ImageLockMode.ReadWrite, Value.PixelFormat);
			int Value4;
			int Value6;
			int Value7;
			int Info_6 = Value2.Height;
			int Value3 = Image.GetPixelFormatSize(Value.PixelFormat) / 8;
			byte* value_6;
			int Info_7 = Value2.Width * Value3;
			value_6 = (byte*)Value2.Scan0;
			Value4 = 0;
			// Colour model 99 skips colour conversion and uses the image as its own mask. Only
			// alpha is then written, and the colour bytes keep the new bitmap's initial contents.
			if (image.ColorModel != 99)
			{
				for (int Value5 = 0; Value5 < Info_6; Value5++)
				{
					byte* value_7 = value_6 + Value5 * Value2.Stride;
					// Each row is converted from RawData at a BytesPerLine stride into the locked
					// bitmap row.
					ColorModelConverter.ConvertPixels(image.RawData, Value4, (int)image.Width, (int)image.BitsPerPixel, (int)image.ColorModel, value_7, 0);
					Value4 += (int)image.BytesPerLine;
				}
			}
			else
			{
				mask = image;
			}
			if (mask != null)
			{
				mask.BeginAccess();
				// Only 8-bit masks in colour model 5 or 99 are applied. Any other mask leaves
				// alpha as the conversion set it.
				if (mask.ColorModel == 5 || mask.ColorModel == 99)
				{
					if (mask.BitsPerPixel == 8)
					{
						Value6 = 0;
						for (int Value9 = 0; Value9 < Info_6; Value9++)
						{
							Value4 = Value6;
							byte* value_8 = value_6 + Value9 * Value2.Stride;
							Value7 = 0;
							while (Value7 < Info_7)
							{
								// Alpha is the mask byte times opacity, truncated to a byte. A
								// mask value of 200 at opacity 0.5 gives 100.
								value_8[Value7 + 3] = (byte)((double)(int)mask.RawData[Value4++] * opacity);
								Value7 += Value3;
							}
							Value6 += (int)mask.BytesPerLine;
						}
					}
				}
				mask.EndAccess();
			}
			Value.UnlockBits(Value2);
			return Value;
		}
		// A palette image throws here, after the target bitmap has already been created.
		throw new NotSupportedException("Color palette type is not supported.");
	}

	private static Color GetBicolorPixel(CmxRasterImage image, Color background, Color foreground, ref int bitIndex)
	{
		bool Value = (image.RawData[bitIndex / 8] & (1 << bitIndex % 8)) > 0;
		bitIndex++;
		if (!Value)
		{
			return background;
		}
		return foreground;
	}
}
