/*
 * Wraps a Bitmap and copies its pixels into the afxx, afxy and afxz buffers. The constructor
 * stores the bitmap and its size, then runs EnsureSupportedFormat and then ReadPixels, in that
 * order, because IsIndexed, HasAlphaChannel and BitsPerPixel all read the pixelFormat field that
 * the first step sets. Direct-colour images become three RGB bytes per pixel, plus one alpha byte
 * per pixel when an alpha channel exists. Indexed images keep their packed index bytes and
 * palette.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

internal sealed class BitmapPixelSource : PixelSource
{
	private int width;

	private int height;

	private Bitmap bitmap;

	private PixelFormat pixelFormat;

	private bool hasTransparency;

	private bool blendWithWhite;

	[SpecialName]
	internal override Image GetBitmap()
	{
		return bitmap;
	}

	[SpecialName]
	internal override int GetWidth()
	{
		return width;
	}

	[SpecialName]
	internal override int GetHeight()
	{
		return height;
	}

	/// <summary>
	/// For direct-colour formats this is bits per channel, not per pixel: 24bppRgb and 32bppArgb
	/// both give 8 and 64bppArgb gives 16. Indexed formats give their index width, and any other
	/// format throws.
	/// </summary>
	[Toggle(true)]
	internal override int BitsPerPixel
	{
		get
		{
			switch (pixelFormat)
			{
			case PixelFormat.Format1bppIndexed:
				return 1;
			case PixelFormat.Format4bppIndexed:
				return 4;
			case PixelFormat.Format8bppIndexed:
			case PixelFormat.Format24bppRgb:
			case PixelFormat.Format32bppRgb:
			case PixelFormat.Format32bppPArgb:
			case PixelFormat.Format32bppArgb:
				return 8;
			case PixelFormat.Format48bppRgb:
			case PixelFormat.Format64bppPArgb:
			case PixelFormat.Format64bppArgb:
				return 16;
			default:
				throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187854701));
			}
		}
	}

	[SpecialName]
	internal override StorageKind GetStorageKind()
	{
		if (IsIndexed())
		{
			return StorageKind.azjg();
		}
		return StorageKind.azje();
	}

	[SpecialName]
	internal override bool HasTransparency()
	{
		return hasTransparency;
	}

	/// <summary>
	/// Example: a 32x32 32bpp image needs 32*32*32/8 = 4096 bytes, so it does not count as small
	/// whatever its alpha.
	/// </summary>
	[SpecialName]
	internal override bool IsSmallOpaque()
	{
		if (GetBufferSize() >= 4096)
		{
			return false;
		}
		return !hasTransparency;
	}

	/// <summary>
	/// Indexed images count as having alpha when palette flag bit 1 is set.
	/// </summary>
	internal bool HasAlphaChannel()
	{
		if (Image.IsAlphaPixelFormat(pixelFormat))
		{
			return true;
		}
		if (!IsIndexed())
		{
			return false;
		}
		return (bitmap.Palette.Flags & 1) == 1;
	}

	internal bool IsIndexed()
	{
		return (pixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed;
	}

	/// <summary>
	/// Example: 100x50 at 24bpp gives 100*50*24/8 = 15000 bytes.
	/// </summary>
	internal int GetBufferSize()
	{
		int result = width;
		result *= height;
		result *= Image.GetPixelFormatSize(pixelFormat);
		result /= 8;
		return result;
	}

	internal BitmapPixelSource(Bitmap source, bool blend)
	{
		bitmap = source;
		width = bitmap.Width;
		height = bitmap.Height;
		blendWithWhite = blend;
		EnsureSupportedFormat();
		ReadPixels();
	}

	/// <summary>
	/// Any format other than the three listed is drawn into a new bitmap from CreateArgbBitmap.
	/// pixelFormat is read afterwards, so it describes the bitmap that is actually read.
	/// </summary>
	private void EnsureSupportedFormat()
	{
		if (bitmap.PixelFormat != PixelFormat.Format32bppArgb && bitmap.PixelFormat != PixelFormat.Format24bppRgb && bitmap.PixelFormat != PixelFormat.Format32bppRgb)
		{
			Bitmap converted = ImageUtilities.CreateArgbBitmap(width, height);
			Graphics graphics = Graphics.FromImage(converted);
			graphics.DrawImage(bitmap, 0, 0);
			graphics.Dispose();
			bitmap = converted;
		}
		pixelFormat = bitmap.PixelFormat;
	}

	private void ReadPixels()
	{
		if (!IsIndexed())
		{
			ReadRgbPixels();
		}
		else
		{
			ReadIndexedPixels();
		}
	}

	private void ReadRgbPixels()
	{
		int num = width * height * 3;
		afxx = new byte[num];
		int num3 = (HasAlphaChannel() ? (width * height) : 0);
		afxy = new byte[num3];
		afxz = new Color[0];
		byte[] src = new byte[0];
		int num8 = 0;
		PixelReader.sxw(bitmap, out src, out num8);
		// A negative stride means the rows lie bottom-up in memory, so the RGB and alpha write
		// positions start at the last row.
		int num4 = ((num8 < 0) ? (afxx.Length - width * 3) : 0);
		int num5 = ((num8 < 0) ? (afxy.Length - width) : 0);
		int num6 = 0;
		bool flag = bitmap.PixelFormat == PixelFormat.Format32bppRgb;
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				// The source bytes come in blue, green, red order and are written back as red,
				// green, blue.
				afxx[num4 + 2] = src[num6++];
				afxx[num4 + 1] = src[num6++];
				afxx[num4] = src[num6++];
				if (flag)
				{
					// For 32bppRgb the fourth byte is padding and is skipped.
					num6++;
				}
				else if (HasAlphaChannel())
				{
					byte b = src[num6++];
					if (b != byte.MaxValue)
					{
						if (blendWithWhite)
						{
							// Blends toward white, for example alpha 128 on a red value of 0 gives
							// round(0*0.502 + 255*0.498) = 127. The alpha byte is still stored
							// below.
							double num7 = b / 255.0;
							double num9 = 1.0 - num7;
							afxx[num4 + 2] = (byte)Math.Round(afxx[num4 + 2] * num7 + 255.0 * num9);
							afxx[num4 + 1] = (byte)Math.Round(afxx[num4 + 1] * num7 + 255.0 * num9);
							afxx[num4] = (byte)Math.Round(afxx[num4] * num7 + 255.0 * num9);
						}
						else
						{
							hasTransparency = true;
							// When not blending, the transparency flag is set and fully
							// transparent black pixels are stored as white.
							if (b == 0 && afxx[num4 + 2] == 0 && afxx[num4 + 1] == 0 && afxx[num4] == 0)
							{
								afxx[num4 + 2] = byte.MaxValue;
								afxx[num4 + 1] = byte.MaxValue;
								afxx[num4] = byte.MaxValue;
							}
						}
					}
					afxy[num5++] = b;
				}
				num4 += 3;
			}
			// Skips the row padding: width 3 at 24bpp with a stride of 12 skips 12 - 9 = 3 bytes.
			num6 += Math.Abs(num8) - width * (Image.GetPixelFormatSize(bitmap.PixelFormat) / 8);
			if (num8 < 0)
			{
				// The write positions run back two rows, one for the row just written and one to step
				// upward.
				num4 -= width * 3 * 2;
				num5 -= width * 2;
			}
		}
	}

	private void ReadIndexedPixels()
	{
		// Packed bytes per row, for example width 10 at 4 bits gives 5.
		int num = (int)Math.Ceiling((float)width * (float)BitsPerPixel / 8f);
		int num2 = num * height;
		afxx = new byte[num2];
		int num4 = (HasAlphaChannel() ? (width * height) : 0);
		afxy = new byte[num4];
		afxz = bitmap.Palette.Entries;
		int num5 = 0;
		int num6 = 0;
		byte[] src;
		int num10;
		PixelReader.sxw(bitmap, out src, out num10);
		int num7 = num10 - num;
		// Without alpha, the packed rows are copied with their padding dropped and no palette
		// lookups are done.
		if (!HasAlphaChannel())
		{
			for (int k = 0; k < height; k++)
			{
				for (int l = 0; l < num; l++)
				{
					afxx[num5++] = src[num6++];
				}
				num6 += num7;
			}
			return;
		}
		int num8 = 0;
		// Mask for one index, for example 15 at 4 bits.
		int num9 = (1 << BitsPerPixel) - 1;
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < num; j++)
			{
				afxx[num5] = src[num6++];
				for (int num11 = 8 - BitsPerPixel; num11 > 0; num11 -= BitsPerPixel)
				{
					int index = (afxx[num5] >> num11) & num9;
					Color color = afxz[index];
					afxy[num8++] = color.A;
					if (color.A < byte.MaxValue)
					{
						hasTransparency = true;
					}
				}
				num5++;
			}
			num6 += num7;
		}
	}

	/// <summary>
	/// The alpha buffer afxy is left in place.
	/// </summary>
	internal override void ReleaseBuffers()
	{
		bitmap = null;
		afxx = null;
		afxz = null;
	}
}
