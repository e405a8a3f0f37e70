/*
 * Converts YCbCr pixels to palette indices packed several per byte. Each pixel's Y, Cb and Cr
 * bytes become RGB through lookup tables and a range-limit table. The nearest palette color is
 * then found, and its index is shifted into the current byte. ConvertRow derives the starting bit
 * shift from position, and OnConfigured calls InitializeMask before indices are checked against
 * GetMask.
 */
using System.Runtime.CompilerServices;
using SelneNo.FormatConverters;

namespace SelneNo;

internal sealed class YCbCrIndexedConverter : YCbCrDecoderBase
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		// With 4 pixels per byte, 2 source bits per pixel, TargetBitsPerPixel 2 and position 10,
		// this gives (4 - 5 % 4 - 1) * 2 = 4, so the first index lands in bits 4 and 5.
		int startShift = (PixelsPerSourceByte - position / TargetBitsPerPixel % PixelsPerSourceByte - 1) * SourceBitsPerPixel;
		DitherRows(source, sourceOffset, position, width, height, destination, destinationOffset, destinationStride, startShift);
	}

	protected override void OnConfigured()
	{
		base.OnConfigured();
		InitializeMask();
	}

	protected void DitherRows(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift)
	{
		byte packed = 0;
		for (int row = 0; row < height; row++)
		{
			int sourceIndex = sourceOffset + TargetStride * row;
			int destinationIndex = row * destinationStride + destinationOffset;
			int shift = startShift;
			int rangeOffset = converter.SampleRangeLimitOffset;
			byte[] rangeTable = converter.Table;
			for (int column = 0; column < width; column++)
			{
				byte luma = source[sourceIndex++];
				byte blueDifference = source[sourceIndex++];
				byte redDifference = source[sourceIndex++];
				int red = rangeTable[rangeOffset + luma + YCbCrDecoderBase.CrToRedTable[redDifference]];
				int green = rangeTable[rangeOffset + luma + IntMath.ShiftRight(YCbCrDecoderBase.CbToGreenTable[blueDifference] + YCbCrDecoderBase.CrToGreenTable[redDifference], 16)];
				int blue = rangeTable[rangeOffset + luma + YCbCrDecoderBase.CbToBlueTable[blueDifference]];
				int argb = -16777216 | (red << 16) | (green << 8) | blue;
				int colorIndex = GetSynchronizer().GetNearestColorIndex(argb);
				// An index above the mask cannot fit the bit field and is replaced by
				// ConversionMode.
				if (colorIndex > GetMask())
				{
					colorIndex = ConversionMode;
				}
				byte bits = (byte)(colorIndex << shift);
				packed |= bits;
				shift -= SourceBitsPerPixel;
				// A byte is written when its bit slots are used up or the row ends, so each row
				// ends on a whole byte and packed starts empty for the next row.
				if (shift < 0 || column + 1 == width)
				{
					shift = GetShift();
					destination[destinationIndex++] = packed;
					packed = 0;
				}
			}
		}
	}
}
