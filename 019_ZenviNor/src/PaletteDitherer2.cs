/*
 * Repacks indexed pixels from one bit depth to another through a lookup table. OnInitialized must
 * run before DitherRows. It builds a table with one 256-entry slice for each output byte that a
 * single input byte produces. Input values are read in DestBitsPerPixel-sized fields and repacked
 * in SourceBitsPerPixel-sized fields. Each value goes through one of three routes: the nearest
 * colour in DestPalette, a direct copy, or the map from CreateIndexedMap. In the first two routes,
 * values above the output maximum become Threshold. DitherRows then swaps each input byte for its
 * precomputed output bytes.
 */
using ZenviNor;
using System;

internal partial class PaletteDitherer2 : PixelFormatConverter
{
	protected override void OnInitialized()
	{
		if (SourcePalette == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923323898));
		}
		if (DestPalette == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923323886));
		}
		int num = (int)Math.Pow(2.0, DestBitsPerPixel);
		int num2 = 8 / DestBitsPerPixel;
		int num3 = num - 1;
		int num4 = (int)Math.Pow(2.0, SourceBitsPerPixel);
		int num5 = num4 - 1;
		int num6 = 8 / SourceBitsPerPixel;
		// dxep is the number of output bytes per input byte. For 1-bit input and 4-bit output, 8
		// pixels per byte divided by 2 gives 4 bytes, each holding 2 pixels.
		dxep = num2 / num6;
		int num7 = num6;
		// If the output packs more pixels per byte than the input, for example 4-bit into 1-bit
		// (2/8 = 0), each input byte fills one output byte, and only its own pixels are packed
		// into it.
		if (dxep == 0)
		{
			dxep = 1;
			num7 = num2;
		}
		// dxeq is the input bit span covered by one output byte. DitherRows uses it to find where
		// bitOffset falls.
		dxeq = 8 / dxep;
		dxeo = new byte[256 * dxep];
		int num9;
		if (Dithering == DitheringMethods.PaletteConversion)
		{
			CachedColorPalette cachedPalette = new CachedColorPalette(DestPalette);
			int[] argb32Entries = PixelFormatConverter.ExpandPalette(SourcePalette, DestBitsPerPixel).Argb32Entries;
			for (int i = 0; i < 256; i++)
			{
				int num8 = 8 - DestBitsPerPixel;
				int j = 0;
				num9 = 0;
				while (j < num2)
				{
					byte b = 0;
					int num10 = 8 - SourceBitsPerPixel;
					for (int k = 0; k < num7; k++)
					{
						int num11 = (i >> num8) & num3;
						int argb = argb32Entries[num11];
						int num12 = cachedPalette.GetNearestColorIndex(argb);
						if (num12 > num5)
						{
							num12 = Threshold;
						}
						b = (byte)(b | (byte)(num12 << num10));
						num8 -= DestBitsPerPixel;
						num10 -= SourceBitsPerPixel;
					}
					// Slice k of the table, at i + 256k, holds the k-th output byte produced from
					// input byte value i.
					dxeo[i + num9] = b;
					j += num7;
					num9 += 256;
				}
			}
			return;
		}
		if (Dithering == DitheringMethods.NoDithering)
		{
			for (int l = 0; l < 256; l++)
			{
				int num13 = 8 - DestBitsPerPixel;
				int m = 0;
				num9 = 0;
				while (m < num2)
				{
					byte b2 = 0;
					int num14 = 8 - SourceBitsPerPixel;
					for (int n = 0; n < num7; n++)
					{
						int num15 = (l >> num13) & num3;
						if (num15 > num5)
						{
							num15 = Threshold;
						}
						b2 = (byte)(b2 | (byte)(num15 << num14));
						num13 -= DestBitsPerPixel;
						num14 -= SourceBitsPerPixel;
					}
					dxeo[l + num9] = b2;
					m += num7;
					num9 += 256;
				}
			}
			return;
		}
		byte[] array = CreateIndexedMap(IndexedConverter, DestFormat, SourceFormat, num, num4);
		for (int num16 = 0; num16 < 256; num16++)
		{
			int num17 = 8 - DestBitsPerPixel;
			int num18 = 0;
			num9 = 0;
			while (num18 < num2)
			{
				byte b3 = 0;
				int num19 = 8 - SourceBitsPerPixel;
				for (int num20 = 0; num20 < num7; num20++)
				{
					int num21 = (num16 >> num17) & num3;
					int num22 = array[num21];
					b3 = (byte)(b3 | (byte)(num22 << num19));
					num17 -= DestBitsPerPixel;
					num19 -= SourceBitsPerPixel;
				}
				dxeo[num16 + num9] = b3;
				num18 += num7;
				num9 += 256;
			}
		}
	}

	protected override void DitherRows(byte[] src, int offset, int bitOffset, int count, int numRows, byte[] dest, int di, int inc)
	{
		int bitCount = count * DestBitsPerPixel;
		int lastByte = (bitOffset + bitCount - 1) / 8;
		int firstByte = bitOffset / 8;
		int num = lastByte - firstByte + 1;
		// These values locate the output byte range for the bit range count × DestBitsPerPixel
		// that starts at bitOffset.
		int num2 = bitOffset * dxep / 8;
		int num3 = ((bitCount + bitOffset) * dxep - 1) / 8 - num2 + 1;
		// This is the output byte within the first input byte where writing begins. With dxeq 2,
		// dxep 4 and bitOffset 3, it is 3/2 % 4 = 1, so the first slice is skipped.
		int num4 = bitOffset / dxeq % dxep;
		for (int i = 0; i < numRows; i++)
		{
			int num5 = offset + DestStride * i;
			int num6 = i * inc + di;
			int num7 = num4 * 256;
			int num8 = 0;
			int num9 = num4;
			for (int j = 0; j < num; j++)
			{
				byte b = src[num5++];
				int num10 = Math.Min(dxep, dxep - num9);
				// This cap stops the row before it writes more than the computed number of output
				// bytes.
				num10 = Math.Min(num10, num3 - num8);
				for (int k = 0; k < num10; k++)
				{
					byte b2 = dxeo[num7 + b];
					dest[num6 + num8++] = b2;
					num7 += 256;
				}
				// Every input byte after the first starts again at slice 0.
				num7 = 0;
				num9 = 0;
			}
		}
	}
}
