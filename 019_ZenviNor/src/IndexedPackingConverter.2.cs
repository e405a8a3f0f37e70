/*
 * Repacks rows of palette indices from BitsPerRealPixel bits per pixel to BitsPerPaletteIndex bits
 * per index through a lookup table. Initialize must run first. It builds decodingLut, which holds,
 * for every possible source byte, the output bytes that byte expands to, with indices chosen by
 * PaletteConversionMode. ConvertPixels then walks the source bytes of each row and copies table
 * entries, using the extraPixelsPerByte and bitsPerExtraPixel fields that Initialize set.
 */
using System;

internal partial class IndexedPackingConverter : ChannelConverterBase
{
	public IndexedPackingConverter()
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
		// extraPixelsPerByte is how many output bytes one source byte yields. With 1-bit pixels
		// and 4-bit indices it is 8 / 2 = 4, and i, the number of indices packed into one output
		// byte, stays 2.
		extraPixelsPerByte = num2 / num6;
		int i = num6;
		// When the output packs more indices per byte than the source has pixels, as with 8-bit
		// pixels to 4-bit indices (1 / 2 = 0), each source byte instead gives one output byte
		// holding its single index.
		if (extraPixelsPerByte == 0)
		{
			extraPixelsPerByte = 1;
			i = num2;
		}
		bitsPerExtraPixel = 8 / extraPixelsPerByte;
		// The table is split into sections of 256 entries, and section k holds the k-th output
		// byte for each source byte value.
		int num7 = 256 * extraPixelsPerByte;
		decodingLut = new byte[num7];
		if (PaletteConversionMode == PaletteMode.Conversion)
		{
			ColorIndexFinder colorIndexFinder = new ColorIndexFinder(Palette);
			int[] argb32Entries = ChannelConverterBase.GetWorkingPalette(PaletteCache, BitsPerRealPixel).Argb32Entries;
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
						// Pixels are read from the most significant bits down and indices are
						// written from the high end of the output byte, so pixel order is kept
						// within each byte.
						int num14 = (num8 >> num9) & num3;
						int argb = argb32Entries[num14];
						int index = colorIndexFinder.GetNearestColorIndex(argb);
						// A nearest index larger than BitsPerPaletteIndex bits can hold is
						// replaced by ImageTransparencyMaskIndex.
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
		else if (PaletteConversionMode == PaletteMode.Ignore)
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
						int num22 = num21;
						if (num21 > num5)
						{
							num22 = ImageTransparencyMaskIndex;
						}
						b2 = (byte)(b2 | (num22 << num19));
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
			// Any other mode takes each index from a table built from PaletteMapping for all
			// 2^BitsPerRealPixel source values.
			byte[] indexTable = BuildIndexTable(PaletteMapping, InputSize, OutputSize, num, num4);
			for (int num23 = 0; num23 < 256; num23++)
			{
				int num24 = 8 - BitsPerRealPixel;
				int num25 = 0;
				int num26 = 0;
				while (num25 < num2)
				{
					byte b3 = 0;
					int num27 = 8 - BitsPerPaletteIndex;
					for (int num28 = 0; num28 < i; num28++)
					{
						int num29 = (num23 >> num24) & num3;
						int b4 = indexTable[num29];
						b3 = (byte)(b3 | (b4 << num27));
						num24 -= BitsPerRealPixel;
						num27 -= BitsPerPaletteIndex;
					}
					decodingLut[num23 + num26] = b3;
					num25 += i;
					num26 += 256;
				}
			}
		}
	}

	protected override void ConvertPixels(byte[] data, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		// Positions here are in bits: xStart is a bit offset into the row and num is the region's
		// bit width. So num4 counts the source bytes the region touches, and num8 counts the
		// output bytes it fills.
		int num = width * BitsPerRealPixel;
		int num2 = (xStart + num - 1) / 8;
		int num3 = xStart / 8;
		int num4 = num2 - num3 + 1;
		int num5 = xStart * extraPixelsPerByte / 8;
		int num6 = (num + xStart) * extraPixelsPerByte;
		int num7 = (num6 - 1) / 8;
		int num8 = num7 - num5 + 1;
		// num9 picks the table section for the first byte when xStart falls inside it. For
		// example, 1-bit pixels, 4-bit indices, xStart 0 and width 10 read 2 source bytes and
		// write 4 + 1 = 5 output bytes, the last byte cut short by num8 - num13.
		int num9 = xStart / bitsPerExtraPixel % extraPixelsPerByte;
		for (int i = 0; i < height; i++)
		{
			int num10 = offset + Stride * i;
			int num11 = i * bufferStride + bufferOffset;
			int num12 = num9 * 256;
			int num13 = 0;
			int num14 = num9;
			for (int j = 0; j < num4; j++)
			{
				byte b = data[num10++];
				int val = Math.Min(extraPixelsPerByte, extraPixelsPerByte - num14);
				val = Math.Min(val, num8 - num13);
				for (int k = 0; k < val; k++)
				{
					byte b2 = decodingLut[num12 + b];
					buffer[num11 + num13++] = b2;
					num12 += 256;
				}
				// Only the first source byte of a row can start part-way, so every later byte
				// starts again at section 0.
				num12 = 0;
				num14 = 0;
			}
		}
	}
}
