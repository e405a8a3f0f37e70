/*
 * Builds, in Initialize, a table that maps each source byte of packed pixels at BitsPerRealPixel
 * bits to output bytes of packed palette indices at BitsPerPaletteIndex bits. ConvertPixels then
 * uses that table to convert rows byte by byte. DitheringMethod picks how a pixel value becomes an
 * index: the nearest Palette color to its working-palette color, the value itself, or a table
 * built from PaletteMapping. PaletteCache and Palette must both be set before Initialize, or it
 * throws ArgumentNullException.
 */
using System;
using ZenviNor;

internal partial class PaletteDitheringConverter : ConverterBase
{
	public PaletteDitheringConverter()
	{
	}

	protected override void Initialize()
	{
		if (PaletteCache == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778731192));
		}
		if (Palette == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778731148));
		}
		int num = (int)Math.Pow(2.0, BitsPerRealPixel);
		int num2 = 8 / BitsPerRealPixel;
		int num3 = num - 1;
		int num4 = (int)Math.Pow(2.0, BitsPerPaletteIndex);
		int num5 = num4 - 1;
		int num6 = 8 / BitsPerPaletteIndex;
		// num2 / num6 is the number of output bytes per source byte. With 2-bit pixels and 8-bit
		// indices it is 4 / 1 = 4, so i stays 1 and each output byte holds one index.
		extraPixelsPerByte = num2 / num6;
		int i = num6;
		// With 8-bit pixels and 4-bit indices, num2 / num6 is 1 / 2 = 0, so one output byte per
		// source byte is used instead. Since i becomes 1, the index sits in the high nibble at
		// shift 4 and the low nibble stays 0.
		if (extraPixelsPerByte == 0)
		{
			extraPixelsPerByte = 1;
			i = num2;
		}
		bitsPerExtraPixel = 8 / extraPixelsPerByte;
		int num7 = 256 * extraPixelsPerByte;
		// The entry at section * 256 + source byte gives the output byte for that section, so the
		// table grows with extraPixelsPerByte.
		decodingLut = new byte[num7];
		if (DitheringMethod == DitheringMethods.PaletteConversion)
		{
			NearestColorFinder nearestColorFinder = new NearestColorFinder(Palette);
			// Each pixel value is looked up in the working palette for BitsPerRealPixel and
			// matched to the nearest color in Palette.
			int[] argb32Entries = ConverterBase.GetWorkingPalette(PaletteCache, BitsPerRealPixel).Argb32Entries;
			for (int num8 = 0; num8 < 256; num8++)
			{
				int num9 = 8 - BitsPerRealPixel;
				int num10 = 0;
				int num11 = 0;
				while (num10 < num2)
				{
					byte b = 0;
					int num12 = 8 - BitsPerPaletteIndex;
					for (int num13 = 0; num13 < i; num13++)
					{
						int num14 = (num8 >> num9) & num3;
						int argb = argb32Entries[num14];
						int index = nearestColorFinder.GetNearestColorIndex(argb);
						if (index > num5)
						{
							index = ImageTransparencyMaskIndex;
						}
						b = (byte)(b | (index << num12));
						num9 -= BitsPerRealPixel;
						num12 -= BitsPerPaletteIndex;
					}
					decodingLut[num8 + num11] = b;
					num10 += i;
					num11 += 256;
				}
			}
		}
		else if (DitheringMethod == DitheringMethods.PaletteIgnore)
		{
			for (int num15 = 0; num15 < 256; num15++)
			{
				int num16 = 8 - BitsPerRealPixel;
				int num17 = 0;
				int num18 = 0;
				while (num17 < num2)
				{
					byte b2 = 0;
					int num19 = 8 - BitsPerPaletteIndex;
					for (int num20 = 0; num20 < i; num20++)
					{
						int num21 = (num15 >> num16) & num3;
						// Values too large for BitsPerPaletteIndex bits fall back to
						// ImageTransparencyMaskIndex, as in the conversion branch.
						int defaultIndex = num21;
						if (num21 > num5)
						{
							defaultIndex = ImageTransparencyMaskIndex;
						}
						b2 = (byte)(b2 | (defaultIndex << num19));
						num16 -= BitsPerRealPixel;
						num19 -= BitsPerPaletteIndex;
					}
					decodingLut[num15 + num18] = b2;
					num17 += i;
					num18 += 256;
				}
			}
		}
		else
		{
			byte[] indexTable = BuildIndexTable(PaletteMapping, InputSize, OutputSize, num, num4);
			for (int j = 0; j < 256; j++)
			{
				int num22 = 8 - BitsPerRealPixel;
				int num23 = 0;
				int num24 = 0;
				while (num23 < num2)
				{
					byte b3 = 0;
					int num25 = 8 - BitsPerPaletteIndex;
					for (int num26 = 0; num26 < i; num26++)
					{
						int num27 = (j >> num22) & num3;
						int b4 = indexTable[num27];
						b3 = (byte)(b3 | (b4 << num25));
						num22 -= BitsPerRealPixel;
						num25 -= BitsPerPaletteIndex;
					}
					decodingLut[j + num24] = b3;
					num23 += i;
					num24 += 256;
				}
			}
		}
	}

	protected override void ConvertPixels(byte[] data, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		int num = width * BitsPerRealPixel;
		int num2 = (xStart + num - 1) / 8;
		int num3 = xStart / 8;
		int num4 = num2 - num3 + 1;
		// num5 and num7 are the first and last output bytes counted from the row start, so num8 is
		// the number of output bytes each row gets.
		int num5 = xStart * extraPixelsPerByte / 8;
		int num6 = (num + xStart) * extraPixelsPerByte;
		int num7 = (num6 - 1) / 8;
		int num8 = num7 - num5 + 1;
		// Example: 2-bit pixels, 8-bit indices, xStart 2 and width 3 give num4 = 1 source byte,
		// num8 = 3 output bytes and num9 = 1. Sections 1 to 3 of the table are copied, and the
		// pixel before xStart is skipped.
		var num9 = xStart / bitsPerExtraPixel % extraPixelsPerByte;
		for (int i = 0; i < height; i++)
		{
			int num10 = offset + Stride * i;
			int num11 = i * bufferStride + bufferOffset;
			var num12 = num9 * 256;
			int num13 = 0;
			var num14 = num9;
			for (int j = 0; j < num4; j++)
			{
				byte b = data[num10++];
				// The first byte yields the sections from num14 onward. The cap by num8 - num13
				// keeps the last byte from writing past the row's output.
				var val = Math.Min(extraPixelsPerByte, extraPixelsPerByte - num14);
				val = Math.Min(val, num8 - num13);
				for (var k = 0; k < val; k++)
				{
					byte b2 = decodingLut[num12 + b];
					buffer[num11 + num13++] = b2;
					num12 += 256;
				}
				num12 = 0;
				num14 = 0;
			}
		}
	}
}
