/*
 * Expands 1-bit-per-pixel rows into ARGB pixels. A set bit becomes black and a clear bit becomes
 * white, using a table of patterns built once for all 256 byte values.
 */
using System;

[Label]
internal sealed class BitPatternExpander : IPixelTransform
{
	private static readonly int[][] patterns;

	static BitPatternExpander()
	{
		int[] colors = new int[] { ColorUtils.GetWhiteArgb(), ColorUtils.GetBlackArgb() };
		patterns = new int[256][];
		for (int value = 0; value < patterns.Length; value++)
		{
			patterns[value] = new int[8];
			for (int bit = 0; bit < 8; bit++)
			{
				// Pattern slot 0 takes the byte's most significant bit, so pixels follow MSB-first
				// packing.
				int colorIndex = value >> 7 - bit & 1;
				patterns[value][bit] = colors[colorIndex];
			}
		}
	}

	public BitPatternExpander()
	{
	}

	public void TransformPixels(int width, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int bitOffset)
	{
		while (count > 0)
		{
			// bitOffset applies only to the first byte. With offset 5 and count 10, bits 5–7 are
			// written and sourceIndex advances. Then 7 bits of the next byte are written, and
			// sourceIndex stays on that partly read byte.
			int end = Math.Min(8 - bitOffset, count) + bitOffset;
			int[] pattern = patterns[source[sourceIndex]];
			for (int bit = bitOffset; bit < end; bit++)
			{
				destination[destinationIndex++] = pattern[bit];
			}
			int written = end - bitOffset;
			bitOffset = 0;
			count -= written;
			if (end % 8 == 0)
			{
				sourceIndex++;
			}
		}
	}
}
