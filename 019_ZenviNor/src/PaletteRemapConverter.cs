/*
 * Maps 3-byte pixels to colors through the CrToRed, CbToGreen, CrToGreen and CbToBlue tables,
 * finds each color's nearest index in Palette, and packs the indices into output bytes, high bits
 * first. Initialize must run before conversion, because it sets cachingPalette, maxIndex and
 * startShift.
 */
using System;

internal sealed partial class PaletteRemapConverter : IndexedConverterBase
{
	public PaletteRemapConverter()
	{
	}

	protected override void ConvertPixels(byte[] data, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		// The first index of a row goes at the shift that matches xStart's slot in its byte. For
		// example, 2 indices per byte of 4 bits and xStart / BitsPerRealPixel = 1 give (2 - 1 - 1)
		// * 4 = 0, the low nibble.
		int num = (IndicesPerByte - xStart / BitsPerRealPixel % IndicesPerByte - 1) * BitsPerPaletteIndex;
		ConvertRowWithOffset(data, offset, xStart, width, height, buffer, bufferOffset, bufferStride, num);
	}

	protected override void Initialize()
	{
		base.Initialize();
		if (BitsPerPaletteIndex <= 8 && Palette == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778731148));
		}
		cachingPalette = new NearestColorFinder(Palette);
		int num = (int)Math.Pow(2.0, BitsPerPaletteIndex);
		maxIndex = num - 1;
		startShift = 8 - BitsPerPaletteIndex;
	}

	protected void ConvertRowWithOffset(byte[] data, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride, int bitShift)
	{
		for (int i = 0; i < height; i++)
		{
			int num = offset + Stride * i;
			int num2 = i * bufferStride + bufferOffset;
			int num3 = bitShift;
			int rangeOffset = DitherTables.GetRangeLimitOffset();
			byte[] rangeLimit = DitherTables.GetRangeLimitTable();
			for (int j = 0; j < width; j++)
			{
				byte num4 = data[num++];
				byte num5 = data[num++];
				byte num6 = data[num++];
				int red = rangeLimit[rangeOffset + num4 + CrToRed[num6]];
				int green = rangeLimit[rangeOffset + num4 + BitMath.ShiftRight(CbToGreen[num5] + CrToGreen[num6], 16)];
				int blue = rangeLimit[rangeOffset + num4 + CbToBlue[num5]];
				// The color is packed as opaque ARGB with alpha 0xFF.
				int nearest = -16777216 | red << 16 | green << 8 | blue;
				int nearestColorIndex = cachingPalette.GetNearestColorIndex(nearest);
				if (nearestColorIndex > maxIndex)
				{
					nearestColorIndex = ImageTransparencyMaskIndex;
				}
				byte b = (byte)(nearestColorIndex << num3);
				// pendingByte is a field, so indices accumulate in it until a flush. It is zeroed
				// at each flush, and a flush is forced at the last pixel of every row.
				pendingByte |= b;
				num3 -= BitsPerPaletteIndex;
				if (num3 < 0 || j + 1 == width)
				{
					// Later bytes in the row start at startShift rather than bitShift, since only
					// the first byte can begin part-way.
					num3 = startShift;
					buffer[num2++] = pendingByte;
					pendingByte = 0;
				}
			}
		}
	}
}
