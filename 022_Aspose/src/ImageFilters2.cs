/*
 * Static helpers for 32-bit ARGB pixels, where the top byte is alpha and the low 24 bits are
 * colour, plus two parsers that turn descriptor enum names into gradient and interpolation enums
 * and a builder for a fixed descriptor. Most filters change only alpha and keep the colour bits:
 * masking, table lookup, thresholding, random diffusion with a percentage blend, and a separable
 * Gaussian blur. The class has no fields, so the methods share no state and work in place on the
 * arrays they are given. ApplyGaussianBlur first gets a kernel from BuildGaussianKernel, then
 * calls RunLengthEncode once for each column and each row it blurs.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class ImageFilters2
{
	/// <summary>
	/// Writes the colour's packed ARGB value into every sample, so alpha is replaced too. A null
	/// grid throws.
	/// </summary>
	public static void FillWithColor(ref PixelGrid a, Color b)
	{
		if (a == null)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667874));
		}
		uint num = (uint)b.ToArgb();
		for (int i = 0; i < a.Samples.Length; i++)
		{
			a.Samples[i] = num;
		}
	}

	/// <summary>
	/// Sets every element of the array to b. A null array throws, and an empty array is left
	/// unchanged.
	/// </summary>
	public static void FillInts(int[] a, int b)
	{
		if (a == null)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667935));
		}
		for (int i = 0; i < a.Length; i++)
		{
			a[i] = b;
		}
	}

	/// <summary>
	/// Compares the enum's class name with six decoded strings in turn and returns the first match.
	/// A null name or one that matches none falls through to the argument exception at the end.
	/// </summary>
	public static GradientType ParseGradientType(EnumeratedDescriptorStructure a)
	{
		string className = a.EnumName.ClassName;
		string text = className;
		if (text != null)
		{
			if (!(text == StringTable.DecodeString(2109610210)))
			{
				if (!(text == StringTable.DecodeString(2109610217)))
				{
					if (!(text == StringTable.DecodeString(2109610461)))
					{
						if (!(text == StringTable.DecodeString(2109610004)))
						{
							if (!(text == StringTable.DecodeString(2109609987)))
							{
								if (text == StringTable.DecodeString(2109609998))
								{
									return GradientType.ShapeBurst;
								}
							}
							else
							{
								return GradientType.Diamond;
							}
						}
						else
						{
							return GradientType.Reflected;
						}
					}
					else
					{
						return GradientType.Angle;
					}
				}
				else
				{
					return GradientType.Radial;
				}
			}
			else
			{
				return GradientType.Linear;
			}
		}
		throw new PsdImageArgumentException(StringTable.DecodeString(2109667963));
	}

	/// <summary>
	/// Works like ParseGradientType with five names. The string key it maps to Linear is the same
	/// key ParseGradientType maps to Linear.
	/// </summary>
	public static InterpolationMethod ParseInterpolationMethod(EnumeratedDescriptorStructure a)
	{
		string className = a.EnumName.ClassName;
		string text = className;
		if (text != null)
		{
			if (!(text == StringTable.DecodeString(2109665045)))
			{
				if (!(text == StringTable.DecodeString(2109665024)))
				{
					if (!(text == StringTable.DecodeString(2109610210)))
					{
						if (!(text == StringTable.DecodeString(2109667735)))
						{
							if (text == StringTable.DecodeString(2109667714))
							{
								return InterpolationMethod.Stripes;
							}
						}
						else
						{
							return InterpolationMethod.Smooth;
						}
					}
					else
					{
						return InterpolationMethod.Linear;
					}
				}
				else
				{
					return InterpolationMethod.Perceptual;
				}
			}
			else
			{
				return InterpolationMethod.Classic;
			}
		}
		throw new PsdImageArgumentException(StringTable.DecodeString(2109667721));
	}

	/// <summary>
	/// Cuts the target's alpha by the mask's alpha, pixel by pixel: t = t*(255-m)&gt;&gt;8. For
	/// example, t=255 and m=0 give 65025&gt;&gt;8 = 254, and m=255 gives 0. Colour bits of the
	/// target are kept.
	/// </summary>
	public static void ApplyAlphaMask(ref PixelGrid a, PixelGrid b)
	{
		if (a == null || b == null)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667874));
		}
		// Both grids must hold the same number of samples, because one index walks both. The loop
		// count comes from the mask's Width*Height.
		if (a.Samples.Length != b.Samples.Length)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667756));
		}
		int num = 0;
		int num2 = 0;
		int num3;
		for (int num4 = b.Width * b.Height; num4 > 0; num4 = num3)
		{
			int num5 = (int)((b.Samples[num] >> 24) & 0xFF);
			int num6 = (int)((a.Samples[num2] >> 24) & 0xFF);
			num6 = num6 * (255 - num5) >> 8;
			a.Samples[num2] = (a.Samples[num2] & 0xFFFFFF) | (uint)(num6 << 24);
			num++;
			num2++;
			num3 = num4 - 1;
		}
	}

	/// <summary>
	/// Fills the destination with colour e, then copies the source rows into it with the source's
	/// top-left corner at pixel (c,d). Nothing is clipped, so the source must fit inside the
	/// destination at that spot; otherwise Buffer.BlockCopy throws.
	/// </summary>
	public static void PasteOntoFilledSurface(ref PixelGrid a, PixelGrid b, int c, int d, Color e)
	{
		if (a == null || b == null)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667874));
		}
		FillWithColor(ref a, e);
		// Buffer.BlockCopy counts bytes, and each uint sample is 4 bytes. For example, with
		// destination width 10 and (c,d)=(2,3), the start is 4*(3*10+2) = 128 bytes, which is
		// pixel 32.
		int num = 4 * (d * a.Width + c);
		int num2 = 0;
		int num3 = b.Width * 4;
		for (int i = b.Height; i > 0; i--)
		{
			Buffer.BlockCopy(b.Samples, num2, a.Samples, num, num3);
			num += a.Width * 4;
			num2 += b.Width * 4;
		}
	}

	/// <summary>
	/// The reverse of the paste: takes an a.Width by a.Height region of b, starting at pixel (c,d),
	/// into a. The destination comes first, and the region must lie inside b.
	/// </summary>
	public static void CopyRegion(PixelGrid a, PixelGrid b, int c, int d)
	{
		if (a == null || b == null)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667874));
		}
		// Byte offset into the source b. Rows then step by b.Width*4 bytes in the source and
		// a.Width*4 bytes in the destination.
		int num = 4 * (d * b.Width + c);
		int num2 = 0;
		int num3 = a.Width * 4;
		for (int i = a.Height; i > 0; i--)
		{
			Buffer.BlockCopy(b.Samples, num, a.Samples, num2, num3);
			num2 += a.Width * 4;
			num += b.Width * 4;
		}
	}

	/// <summary>
	/// Builds a table from old alpha to new alpha, then rewrites each pixel's alpha through it. If
	/// d is true, the built-in table's entries are multiplied by entries of b (product &gt;&gt;8).
	/// If d is false, the table is taken from b alone. If c is true, b is indexed directly. If c is
	/// false, the index is first snapped to a whole-percent step. In every case b needs at least
	/// 256 entries.
	/// </summary>
	public static void ApplyAlphaLookup(ref PixelGrid a, byte[] b, bool c, bool d)
	{
		byte[] array = new byte[]
		{
			0, 11, 0x16, 0x21, 0x2C, 0x37, 0x42, 0x4D, 0x58, 0x63,
			110, 0x79, 0x84, 0x8F, 0x9A, 0xA5, 0xB0, 0xBB, 0xC6, 0xD1,
			220, 0xF2, 0xFD, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue,
			byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue
		};
		int i;
		if (a == null)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667874));
		}
		if (b == null)
		{
			throw new PsdImageException(StringTable.DecodeString(2109667829));
		}
		if (d)
		{
			if (!c)
			{
				i = 0;
				while (i < 256)
				{
					// The snapped index is round(floor(i/2.55)*2.55). For i=100 this is
					// floor(39.2)=39, then 39*2.55+0.5 = 99.95, which gives b[99].
					array[i] = (byte)(array[i] * b[(int)((int)((double)i / 2.55) * 2.55 + 0.5)] >> 8);
					i++;
				}
			}
			else
			{
				i = 0;
				while (i < 256)
				{
					array[i] = (byte)(array[i] * b[i] >> 8);
					i++;
				}
			}
		}
		else if (!c)
		{
			i = 0;
			while (i < 256)
			{
				array[i] = b[(int)((int)((double)i / 2.55) * 2.55 + 0.5)];
				i++;
			}
		}
		else
		{
			i = 0;
			while (i < 256)
			{
				array[i] = b[i];
				i++;
			}
		}
		uint[] samples = a.Samples;
		int num = 0;
		i = a.Width * a.Height;
		while (i > 0)
		{
			// The current alpha is the index into the table, so the loop array must cover indices
			// 0 to 255.
			samples[num] = (samples[num] & 0xFFFFFF) | ((uint)array[samples[num] >> 24] << 24);
			i--;
			num++;
		}
	}

	/// <summary>
	/// Alpha rule: if b is true and alpha is below 24, alpha is multiplied by 10 (5 becomes 50, and
	/// the highest result is 230). Every other pixel, and every pixel when b is false, becomes
	/// fully opaque. There is no null check.
	/// </summary>
	public static void ScaleAlphaThreshold(ref PixelGrid a, bool b)
	{
		uint[] samples = a.Samples;
		int i = 0;
		for (int i2 = a.Width * a.Height; i2 > 0; i2--)
		{
			uint num = samples[i] >> 24;
			if (b && num < 24u)
			{
				samples[i] = ((samples[i] & 0xFFFFFF) | (uint)((int)num * 10 << 24));
			}
			else
			{
				samples[i] = ((samples[i] & 0xFFFFFF) | 0xFF000000u);
			}
			i++;
		}
	}

	/// <summary>
	/// Scatters each layer pixel to a nearby spot chosen by seeded noise and piles up alpha where
	/// pixels land. It then blends the original alpha toward the scattered alpha by the percentage
	/// b. LayerBounds offsets the layer inside DocumentBounds, and the noise has one byte per
	/// document pixel.
	/// </summary>
	public static void ApplyDiffuseFilter(ref PixelGrid a, int b, LayerSnapshot c)
	{
		Rectangle rect = c.LayerBounds;
		int left = rect.Left;
		Rectangle rect2 = c.LayerBounds;
		int top = rect2.Top;
		int width = a.Width;
		int height = a.Height;
		PixelGrid pixelGrid = new PixelGrid();
		pixelGrid.Samples = new uint[width * height];
		pixelGrid.Width = width;
		pixelGrid.Height = height;
		// 16777215 is 0x00FFFFFF: white with zero alpha. The scattered grid therefore starts fully
		// transparent, so the piled-up alpha starts from 0.
		FillWithColor(ref pixelGrid, Color.FromArgb(16777215));
		Rectangle rect3 = c.DocumentBounds;
		Size size = rect3.Size;
		byte[] array = new byte[size.Width * size.Height];
		// Int32.GetHashCode returns the value itself, so the seed is the document's pixel count.
		// The noise repeats for any document of the same size.
		Random random = new Random(array.Length.GetHashCode());
		random.NextBytes(array);
		int num = Math.Max(-top, 0);
		while (num < height)
		{
			if (num + top >= size.Height)
			{
				break;
			}
			int num2 = num * a.Width + Math.Max(-left, 0);
			int num3 = (num + top) * size.Width + left;
			for (int i = Math.Max(-left, 0); i < width; i++)
			{
				if (i + left >= size.Width)
				{
					break;
				}
				byte b2 = array[num3];
				// Each nibble of the noise byte gives an offset from -8 to 7. The line below
				// averages it with the current position, which halves the jump. For example, x=10,
				// y=4 and byte 0x3C give x = (5+10)>>1 = 7 and y = (8+4)>>1 = 6.
				int num4 = i + (b2 >> 4) - 8;
				int num5 = num + (b2 & 0xF) - 8;
				num4 = num4 + i >> 1;
				num5 = num5 + num >> 1;
				if (num4 < 0 || num4 >= width || num5 < 0 || num5 >= height)
				{
					num2++;
					continue;
				}
				uint num6 = a.Samples[num2] >> 24;
				int num7 = num5 * width + num4;
				uint num8 = pixelGrid.Samples[num7] >> 24;
				// Alpha that lands on the same target adds up, and the source colour replaces the
				// target's colour. If the sum goes past 255, the target is clamped to 255 and the
				// excess is written over the right-hand neighbour. For example, 200+100 gives 255
				// here and 45 next door. The excess is skipped at the last column.
				if (num8 + num6 <= 255)
				{
					num8 += num6;
					pixelGrid.Samples[num7] = ((a.Samples[num2] & 0xFFFFFF) | (num8 << 24));
				}
				else
				{
					pixelGrid.Samples[num7] = ((a.Samples[num2] & 0xFFFFFF) | 0xFF000000u);
					if (num4 + 1 < width)
					{
						uint num9 = num8 + num6 - 255;
						pixelGrid.Samples[num7 + 1] = ((a.Samples[num2] & 0xFFFFFF) | (num9 << 24));
					}
				}
				num2++;
				num3++;
			}
			num++;
		}
		// The percentage is rescaled to a fraction out of 256: 100 gives 256, 50 gives 128, and 33
		// gives 84.
		b = b * 256 / 100;
		if (b == 256)
		{
			// At full strength the caller's reference is replaced with the scattered grid, colours
			// included. Below full strength a is kept and only its alpha is changed.
			a = pixelGrid;
			return;
		}
		int num10 = 0;
		int num11 = 0;
		num = width * height;
		while (num > 0)
		{
			uint num12 = pixelGrid.Samples[num10] >> 24;
			uint num13 = a.Samples[num11] >> 24;
			// new = old + (scattered - old)*b/256, computed in long so that the negative
			// difference is kept. For example, old 200, scattered 100 and b=128 give
			// (51200-12800)>>8 = 150.
			num13 = (uint)(((long)num13 << 8) + ((long)num12 - num13) * b >> 8);
			a.Samples[num11] = ((a.Samples[num11] & 0xFFFFFF) | (num13 << 24));
			num10++;
			num11++;
			num--;
		}
	}

	/// <summary>
	/// Runs the same scatter-and-blend as ApplyDiffuseFilter on an int array and returns a new
	/// PixelsData whose bounds start at (0,0). The input pixels are only read. This version does
	/// not stop at the document's right or bottom edge; it wraps the noise index instead.
	/// </summary>
	public static PixelsData ApplyDiffuseToPixels(PixelsData a, int b, LayerSnapshot c)
	{
		int width = a.Bounds.Width;
		int height = a.Bounds.Height;
		int[] pixels = a.Pixels;
		int[] array = new int[width * height];
		FillInts(array, 16777215);
		Rectangle rect = c.DocumentBounds;
		Size size = rect.Size;
		byte[] array2 = new byte[size.Width * size.Height];
		Random random = new Random(array2.Length.GetHashCode());
		random.NextBytes(array2);
		for (int i = Math.Max(-c.LayerBounds.Top, 0); i < height; i++)
		{
			int num = i * width + Math.Max(-c.LayerBounds.Left, 0);
			int num2 = (i + c.LayerBounds.Top) * size.Width + c.LayerBounds.Left;
			for (int j = Math.Max(-c.LayerBounds.Left, 0); j < width; j++)
			{
				// When the noise index passes the end of the document-sized table, it wraps back
				// to the start rather than going out of range.
				if (num2 >= array2.Length)
				{
					num2 -= array2.Length;
				}
				byte b2 = array2[num2];
				int num3 = j + (b2 >> 4) - 8;
				int num4 = i + (b2 & 0xF) - 8;
				num3 = num3 + j >> 1;
				num4 = num4 + i >> 1;
				if (num3 < 0 || num3 >= width || num4 < 0 || num4 >= height)
				{
					num++;
					continue;
				}
				int num5 = (int)((uint)pixels[num] >> 24);
				int num6 = num4 * width + num3;
				int num7 = (int)((uint)array[num6] >> 24);
				if (num7 + num5 <= 255)
				{
					num7 += num5;
					array[num6] = (pixels[num] & 0xFFFFFF) | (num7 << 24);
				}
				else
				{
					array[num6] = (int)((ulong)((long)pixels[num] & 0xFFFFFFL) | 0xFF000000u);
					if (num3 + 1 < width)
					{
						int num8 = num7 + num5 - 255;
						array[num6 + 1] = (pixels[num] & 0xFFFFFF) | (num8 << 24);
					}
				}
				num++;
				num2++;
			}
		}
		// Below full strength, the result keeps the input colours with blended alpha. At full
		// strength, it keeps the colours that the scatter wrote.
		b = b * 256 / 100;
		if (b != 256)
		{
			int num9 = 0;
			int num10 = 0;
			for (int k = width * height; k > 0; k--)
			{
				int num11 = (int)((uint)array[num9] >> 24);
				int num12 = (int)((uint)pixels[num10] >> 24);
				num12 = (num12 << 8) + (num11 - num12) * b >> 8;
				array[num9] = (pixels[num10] & 0xFFFFFF) | (num12 << 24);
				num9++;
				num10++;
			}
		}
		return new PixelsData(array, new Rectangle(0, 0, width, height));
	}

	/// <summary>
	/// Blurs only the alpha channel, in place: first each column, then each row. Before the kernel
	/// is built, the radius is multiplied by 1.4. Zero or negative radii and empty grids return
	/// with no change.
	/// </summary>
	public static void ApplyGaussianBlur(ref PixelGrid a, double b)
	{
		int num = 0;
		if (b <= 0.0)
		{
			return;
		}
		int width = a.Width;
		int height = a.Height;
		if (width < 1 || height < 1)
		{
			return;
		}
		int[] array = new int[Math.Max(width, height) * 2];
		uint[] array2 = new uint[Math.Max(width, height)];
		b = Math.Abs(b) * 1.4;
		// Chooses the spread so that the Gaussian falls to 1/255 at the scaled radius: -log(1/255)
		// = ln 255, so 2*sigma²*ln255 = b². BuildGaussianKernel then reports a half-width of
		// ceil(b). For example, radius 2 scales to 2.8, giving half-width 3 and 7 taps.
		double x = Math.Sqrt(-(b * b) / (2.0 * Math.Log(1.0 / byte.MaxValue)));
		int[] y = BuildGaussianKernel(x, ref num);
		int[] as2 = new int[2 * num + 1];
		as2[0] = 0;
		int num2 = num;
		// Running sums: as2[i] is the sum of the first i kernel taps. The difference of two
		// entries gives the total weight of a range of offsets in one subtraction.
		for (int i = 1; i <= num * 2; i++)
		{
			as2[i] = y[num2 + i - num - 1] + as2[i - 1];
		}
		int num3 = num;
		// num4 is the total weight, as2[2r]-as2[0], and num5 is half of it, used to round the
		// division. The edge, run and tail terms below always add up to exactly num4. Because of
		// that, the output alpha stays within 0 to 255 when the input does.
		int num4 = as2[num3 + num] - as2[num3 - num];
		int num5 = num4 / 2;
		for (int j = 0; j < width; j++)
		{
			// The column buffer is filled with alpha from rows 1 to height-1, then a 0 at the end.
			// num7 and num8 take the first and last buffer values for the edge terms.
			int num6 = width + j;
			for (int k = 0; k < height - 1; k++)
			{
				array2[k] = a.Samples[num6] >> 24;
				num6 += width;
			}
			array2[height - 1] = 0u;
			uint[] value = array2;
			int num7 = (int)value[0];
			int num8 = (int)value[height - 1];
			int length;
			RunLengthEncode(value, ref array, height, out length);
			int num9 = j;
			for (int k = 0; k < height; k++)
			{
				// The window is clipped to the rows that exist. The weight of offsets cut off at
				// the top is charged to the first buffer value, and the weight cut off at the
				// bottom is charged to the last.
				int num10 = ((k >= num) ? (-num) : (-k));
				int num11 = ((height > k + num) ? num : (height - k - 1));
				int num12 = 0;
				int l = num10;
				int num13 = (k + l) * 2;
				if (num10 != -num)
				{
					num12 += num7 * (as2[num3 + num10] - as2[num3 - num]);
				}
				// Walks the run-length pairs. Each step moves by a whole run, adds value times the
				// weight of the part of that run inside the window, and clamps the run's end to
				// the window.
				while (l < num11)
				{
					int num14 = array[num13];
					l += num14;
					if (l > num11)
					{
						l = num11;
					}
					num12 += array[num13 + 1] * (as2[num3 + l] - as2[num3 + num10]);
					num13 += num14 * 2;
					num10 = l;
				}
				if (num11 != num)
				{
					num12 += num8 * (as2[num3 + num] - as2[num3 + num11]);
				}
				// Rounded weighted average written as the new alpha. num9 moves down one row at a
				// time.
				a.Samples[num9] = ((a.Samples[num9] & 0xFFFFFF) | (uint)(((num12 + num5) / num4) << 24));
				num9 += width;
			}
		}
		// The horizontal pass works on the alpha left by the vertical pass, the same way. The row
		// buffer is filled from columns 1 to width-1, then a 0 at the end.
		for (int m = 0; m < height; m++)
		{
			int num15 = m * width + 1;
			for (int num16 = 0; num16 < width - 1; num16++)
			{
				array2[num16] = a.Samples[num15++] >> 24;
			}
			array2[width - 1] = 0u;
			uint[] value2 = array2;
			int num17 = (int)value2[0];
			int num18 = (int)value2[width - 1];
			int length2;
			RunLengthEncode(value2, ref array, width, out length2);
			int num19 = m * width;
			for (int num16 = 0; num16 < width; num16++)
			{
				int num20 = ((num16 >= num) ? (-num) : (-num16));
				int num21 = ((width > num16 + num) ? num : (width - num16 - 1));
				int num22 = 0;
				int l = num20;
				int num23 = (num16 + l) * 2;
				if (num20 != -num)
				{
					num22 += num17 * (as2[num3 + num20] - as2[num3 - num]);
				}
				while (l < num21)
				{
					int num24 = array[num23];
					l += num24;
					if (l > num21)
					{
						l = num21;
					}
					num22 += array[num23 + 1] * (as2[num3 + l] - as2[num3 + num20]);
					num23 += num24 * 2;
					num20 = l;
				}
				if (num21 != num)
				{
					num22 += num18 * (as2[num3 + num] - as2[num3 + num21]);
				}
				a.Samples[num19] = ((a.Samples[num19] & 0xFFFFFF) | (uint)(((num22 + num5) / num4) << 24));
				num19++;
			}
		}
	}

	/// <summary>
	/// Builds a descriptor whose class ID is a. It holds a string field and a list of two nested
	/// descriptors of the same class. The first nested descriptor has both double fields at 0.0 and
	/// the second has both at 255.0.
	/// </summary>
	internal static DescriptorStructure BuildColorDescriptor(string a)
	{
		return new DescriptorStructure(new ClassID(a), new ClassID(StringTable.DecodeString(2109663279)), StringTable.DecodeString(2109579731), new OSTypeStructure[]
		{
			new StringStructure(new ClassID(StringTable.DecodeString(2109610355)))
			{
				Value = StringTable.DecodeString(2109667608)
			},
			new ListStructure(new ClassID(StringTable.DecodeString(2109609223)))
			{
				Types = new OSTypeStructure[]
				{
					new DescriptorStructure(new ClassID(StringTable.DecodeString(2109667594)), new ClassID(StringTable.DecodeString(2109609266)), StringTable.DecodeString(2109579731), new OSTypeStructure[]
					{
						new DoubleStructure(new ClassID(StringTable.DecodeString(2109617989)))
						{
							Value = 0.0
						},
						new DoubleStructure(new ClassID(StringTable.DecodeString(2109610798)))
						{
							Value = 0.0
						}
					}),
					new DescriptorStructure(new ClassID(StringTable.DecodeString(2109667594)), new ClassID(StringTable.DecodeString(2109609266)), StringTable.DecodeString(2109579731), new OSTypeStructure[]
					{
						new DoubleStructure(new ClassID(StringTable.DecodeString(2109617989)))
						{
							Value = 255.0
						},
						new DoubleStructure(new ClassID(StringTable.DecodeString(2109610798)))
						{
							Value = 255.0
						}
					})
				}
			}
		});
	}

	/// <summary>
	/// Returns an odd-length integer kernel scaled so that the centre is 255 and both sides mirror
	/// each other. The half-width is passed back through b. d equals 2*sigma²*ln255, so the
	/// half-width is the distance at which the curve falls to 1/255.
	/// </summary>
	private static int[] BuildGaussianKernel(double a, ref int b)
	{
		double num = 2.0 * a * a;
		double d = -num * Math.Log(1.0 / byte.MaxValue);
		double num2 = Math.Sqrt(d);
		// ceil(r)*2 is always even, so the +1 below always runs. The length is 2*ceil(r)+1, and b
		// becomes ceil(r).
		int num3 = (int)(Math.Ceiling(num2) * 2.0);
		if (num3 % 2 == 0)
		{
			num3++;
		}
		int[] array = new int[num3];
		b = num3 / 2;
		int num4 = b;
		array[num4] = byte.MaxValue;
		for (int i = 1; i <= b; i++)
		{
			// Each tap is exp(-i²/(2 sigma²))*255, truncated toward zero.
			int num5 = (int)(Math.Exp(-(i * i) / num) * 255.0);
			array[num4 - i] = num5;
			array[num4 + i] = num5;
		}
		return array;
	}

	/// <summary>
	/// Writes one (count, value) pair per position into b, 2*c ints in all. The count is how many
	/// positions are left in that position's run, so a reader can skip a whole run by stepping
	/// 2*count. The comparison reads a[i], which trails j by one: [5,5,7,7] gives
	/// (3,5),(2,5),(1,5),(1,7).
	/// </summary>
	private static void RunLengthEncode(uint[] a, ref int[] b, int c, out int d)
	{
		int i = 0;
		uint num = a[i];
		int num2 = 0;
		d = 0;
		for (int j = 1; j < c; j++)
		{
			if (a[i] != num)
			{
				int k = num2;
				while (k < j)
				{
					b[d++] = j - k;
					b[d++] = (int)num;
					k++;
				}
				num2 = j;
				num = a[i];
			}
			i++;
		}
		// Closes the final run. Its pairs count down to 1 at position c-1.
		for (int j = num2; j < c; j++)
		{
			b[d++] = c - j;
			b[d++] = (int)num;
		}
	}
}
