/*
 * Converts a 24- or 32-bit RGB bitmap into an 8-bit indexed bitmap whose palette maps each index i
 * to gray (i, i, i), so every output byte is the weighted intensity itself. ToGrayscale checks the
 * format and locks both bitmaps. ConvertPixels then copies the source out, computes one byte per
 * pixel in 16.16 fixed point and copies the result back, after which both bitmaps are unlocked.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

[Metadata("Manually ported to java")]
internal sealed class GrayscaleConverter
{
	private readonly double redWeight;

	private readonly double greenWeight;

	private readonly double blueWeight;

	public GrayscaleConverter(double red, double green, double blue)
	{
		redWeight = red;
		greenWeight = green;
		blueWeight = blue;
	}

	public static GrayscaleConverter CreateDefault()
	{
		// The weights sum to 1, which keeps results within a byte. After truncation to fixed point
		// they sum to 65535, so pure white 255 maps to 254.
		return new GrayscaleConverter(0.5, 0.419, 0.081);
	}

	public Bitmap ToGrayscale(Bitmap sourceImage)
	{
		ValidatePixelFormat(sourceImage.PixelFormat);
		BitmapData bitmapdata = sourceImage.LockBits(new Rectangle(0, 0, sourceImage.Width, sourceImage.Height), ImageLockMode.ReadOnly, sourceImage.PixelFormat);
		Bitmap bitmap = new Bitmap(sourceImage.Width, sourceImage.Height, PixelFormat.Format8bppIndexed);
		bitmap.SetResolution(sourceImage.HorizontalResolution, sourceImage.VerticalResolution);
		ApplyGrayPalette(bitmap);
		BitmapData bitmapdata2 = bitmap.LockBits(new Rectangle(0, 0, sourceImage.Width, sourceImage.Height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
		ConvertPixels(bitmapdata, bitmapdata2);
		sourceImage.UnlockBits(bitmapdata);
		bitmap.UnlockBits(bitmapdata2);
		return bitmap;
	}

	public static void ApplyGrayPalette(Bitmap image)
	{
		if (image.PixelFormat != PixelFormat.Format8bppIndexed)
		{
			throw new InvalidOperationException("Source image is not 8 bpp image.");
		}
		ColorPalette palette = image.Palette;
		for (int i = 0; i < 256; i++)
		{
			palette.Entries[i] = Color.FromArgb(i, i, i);
		}
		image.Palette = palette;
	}

	private static void ValidatePixelFormat(PixelFormat pixelFormat)
	{
		switch (pixelFormat)
		{
		case PixelFormat.Format24bppRgb:
		case PixelFormat.Format32bppRgb:
		case PixelFormat.Format32bppArgb:
			break;
		default:
			throw new InvalidOperationException("Unsupported pixel format");
		}
	}

	protected void ConvertPixels(BitmapData sourceData, BitmapData destinationData)
	{
		int width = sourceData.Width;
		int height = sourceData.Height;
		// Only 24bppRgb has 3-byte pixels, while both accepted 32-bit formats use 4. Bytes sit in
		// memory as blue, green, red, so red is at offset 2.
		int pixelSize = ((sourceData.PixelFormat == PixelFormat.Format24bppRgb) ? 3 : 4);
		// Stride can exceed the pixel bytes; for 24bpp with width 10 and stride 32, 2 padding
		// bytes per row are skipped.
		int sourceRowPadding = sourceData.Stride - width * pixelSize;
		int destinationRowPadding = destinationData.Stride - width;
		int redFactor = (int)(65536.0 * redWeight);
		int greenFactor = (int)(65536.0 * greenWeight);
		int blueFactor = (int)(65536.0 * blueWeight);
		int sourceIndex = 0;
		int destinationIndex = 0;
		byte[] array = new byte[sourceData.Height * sourceData.Stride];
		Marshal.Copy(sourceData.Scan0, array, 0, array.Length);
		byte[] array2 = new byte[destinationData.Height * destinationData.Stride];
		for (int y = 0; y < height; y++)
		{
			int x = 0;
			while (x < width)
			{
				array2[destinationIndex] = (byte)((redFactor * array[sourceIndex + 2] + greenFactor * array[sourceIndex + 1] + blueFactor * array[sourceIndex]) >> 16);
				x++;
				sourceIndex += pixelSize;
				destinationIndex++;
			}
			sourceIndex += sourceRowPadding;
			destinationIndex += destinationRowPadding;
		}
		Marshal.Copy(array2, 0, destinationData.Scan0, array2.Length);
	}
}
