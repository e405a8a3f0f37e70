/*
 * Expands palette-indexed source rows into output pixels using a lookup table that maps each
 * source byte to the pre-expanded bytes of every index it packs. The table is built lazily on the
 * first unpack from the expanded palette, and OnConfigured must run first to set the per-byte and
 * per-pixel sizes. Each row copies one slice per spanned source byte.
 */
using System;

internal abstract class PaletteUnpacker : PixelRowWriter
{
	protected int RowBytes;
	protected int PixelsPerRow;
	protected int PixelsPerByte;
	protected int PixelMask;
	private byte[][] lookupTable;
	protected abstract byte[][] BuildLookup(int[] argb);

	protected override void OnConfigured()
	{
		if (atae == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923323898));
		// With atab 2 this gives mask 3 and 4 indices per byte. RowBytes is used below as the
		// number of output bytes per index.
		int num = (int)Math.Pow(2.0, (double)atab);
		PixelMask = num - 1;
		PixelsPerByte = 8 / atab;
		PixelsPerRow = BitsPerPixel / atab;
		RowBytes = BitsPerPixel / 8;
	}

	protected override void UnpackRows(byte[] enc, int encOffset, int start, int stride, int rows, byte[] dec, int decOffset, int decRowStride)
	{
		if (lookupTable == null)
		{
			int[] argbEntries = PixelRowWriter.ExpandPalette(atae, atab).Argb32Entries;
			lookupTable = BuildLookup(argbEntries);
		}
		for (int i = 0; i < rows; i++)
		{
			// num is the bit position after the last index. Worked example: start 6, stride 5,
			// atab 2 gives num 16 and two source bytes; the first contributes 1 index from offset
			// 3*RowBytes, the second 4 indices.
			int num = start + stride * atab;
			int num2 = (num - 1) / 8;
			int num3 = start / 8;
			int num4 = num2 - num3 + 1;
			int num5 = start;
			int num6 = start % 8 / atab * RowBytes;
			int num7 = 0;
			for (int j = 0; j < num4; j++)
			{
				byte[] src = lookupTable[(int)enc[j + TargetStride * i + encOffset]];
				// The count of indices that fit in the current source byte, stopping at the row's
				// end bit.
				int num8 = (Math.Min((num5 + 8) / 8 * 8, num) - num5) / atab;
				int num9 = num8 * RowBytes;
				Buffer.BlockCopy(src, num6, dec, decOffset + num7, num9);
				num5 += num8 * atab;
				num6 = 0;
				num7 += num9;
			}
			// start is not advanced between rows, so every row begins at the same bit position.
			decOffset += decRowStride;
		}
	}
}
