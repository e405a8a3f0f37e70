/*
 * Turns 48-bit RGB samples into packed ARGB ints with alpha 0xFF, reading each 16-bit channel in
 * the byte order chosen at construction, scaling it to 0..255 with rounding and clamping at 255.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class Rgb48ToArgbConverter : RasterBitWriter
{
	private readonly int sampleStep;
	private readonly bool isLittleEndianOrder;

	public Rgb48ToArgbConverter(int width, int height, int numComps, Rectangle subsamplingCoordinates, TiffByteOrder bo)
		: base(width, height, numComps, subsamplingCoordinates)
	{
		isLittleEndianOrder = bo == TiffByteOrder.LittleEndian;
		// Integer division; with width 48 the per-pixel source step is 6 bytes.
		sampleStep = width / 8;
	}

	protected override void WritePixels(object dataArray, ref int offset, IList<byte> isrc, int lineStride, int off, int width)
	{
		int r;
		int g;
		int b;
		int[] intData = (int[])dataArray;
		bool isLittleEndian = isLittleEndianOrder;
		// After adding 0.5 and truncating, 65535 maps to 255, 32768 to 128 and 0 to 0.
		const float factor = 0.0038910506f;
		for (int j = 0; j < width; j++)
		{
			if (isLittleEndian)
			{
				r = (isrc[off + 1] << 8) | isrc[off];
				g = (isrc[off + 3] << 8) | isrc[off + 2];
				b = (isrc[off + 5] << 8) | isrc[off + 4];
			}
			else
			{
				r = (isrc[off] << 8) | isrc[off + 1];
				g = (isrc[off + 2] << 8) | isrc[off + 3];
				b = (isrc[off + 4] << 8) | isrc[off + 5];
			}
			r = (int)((r * factor) + 0.5f);
			g = (int)((g * factor) + 0.5f);
			b = (int)((b * factor) + 0.5f);
			if (r > 255)
			{
				r = 255;
			}
			if (g > 255)
			{
				g = 255;
			}
			if (b > 255)
			{
				b = 255;
			}
			intData[offset++] = unchecked((int)0xFF000000) |
								r << 16 |
								g << 8 |
								b;
			// Advances by sampleStep rather than a fixed 6 bytes.
			off += sampleStep;
		}
	}
}
