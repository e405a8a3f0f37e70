/*
 * Converts indexed pixel data between palettes. OnInitialized precomputes a 256-entry table that
 * maps every possible source byte to an output byte. Each byte packs 8 / DestBitsPerPixel indices,
 * and each index is remapped either to the nearest colour in the destination palette or through a
 * custom indexed map. ConvertRows then translates each row byte by byte through the table, so the
 * table must be built before any conversion.
 */
using System;
using ZenviNor;

internal sealed class IndexedPaletteConverter : PixelFormatConverter
{
	private byte[] lookupTable;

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
		lookupTable = new byte[256];
		// For 4 bits per pixel the palette holds 16 entries, each index is masked with 15, and one
		// byte holds 2 pixels.
		int num = (int)Math.Pow(2.0, DestBitsPerPixel);
		int num2 = num - 1;
		byte[] dither = null;
		int num3 = 8 / DestBitsPerPixel;
		int num4 = num2;
		if (Dithering != DitheringMethods.CustomConverter)
		{
			int[] argb32Entries = PixelFormatConverter.ExpandPalette(SourcePalette, DestBitsPerPixel).Argb32Entries;
			CachedColorPalette cachedPalette = new CachedColorPalette(DestPalette);
			for (int i = 0; i < 256; i++)
			{
				int num5 = 8 - DestBitsPerPixel;
				byte b = 0;
				for (int j = 0; j < num3; j++)
				{
					// Indices are taken from the high bits down. For i = 0x3A at 4 bits, the first
					// pass yields 3 and the second yields 10.
					int num6 = (i >> num5) & num2;
					int argb = argb32Entries[num6];
					int num7 = cachedPalette.GetNearestColorIndex(argb);
					// A nearest index beyond the destination range is replaced by Threshold.
					if (num7 > num4)
					{
						num7 = Threshold;
					}
					b = (byte)((uint)b | (uint)(num7 << num5));
					num5 -= DestBitsPerPixel;
				}
				lookupTable[i] = b;
			}
			return;
		}
		// In the CustomConverter case the indices are remapped through the array returned by
		// CreateIndexedMap instead of by colour matching.
		dither = CreateIndexedMap(IndexedConverter, DestFormat, DestFormat, num, num);
		for (int k = 0; k < 256; k++)
		{
			int num8 = 8 - DestBitsPerPixel;
			byte b2 = 0;
			for (int l = 0; l < num3; l++)
			{
				int num9 = (k >> num8) & num2;
				int num10 = dither[num9];
				b2 = (byte)((uint)b2 | (uint)(num10 << num8));
				num8 -= DestBitsPerPixel;
			}
			lookupTable[k] = b2;
		}
	}

	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceXOffset, int dataWidth, int dataHeight, byte[] container, int containerOffset, int lineSize)
	{
		// sourceXOffset is counted in bits here. With offset 4, width 3 and 4 bits per pixel, this
		// gives last byte (4 + 12 - 1) / 8 = 1 and first byte 0, so 2 bytes per row.
		int x = (sourceXOffset + (dataWidth * DestBitsPerPixel - 1)) / 8;
		int num = sourceXOffset / 8;
		int num2 = x - num + 1;
		for (int i = 0; i < dataHeight; i++)
		{
			// Source rows are stepped by DestStride, while output rows are stepped by lineSize.
			int num3 = sourceOffset + DestStride * i;
			int num4 = i * lineSize + containerOffset;
			for (int j = 0; j < num2; j++)
			{
				byte b = lookupTable[source[num3 + j]];
				container[num4 + j] = b;
			}
		}
	}
}
