/*
 * Expands 16-bit gray samples to 8-bit RGB. For each pixel, the first byte of its two-byte sample
 * is copied into three destination bytes and the second byte is skipped. Source rows start
 * TargetStride bytes apart and destination rows destinationStride bytes apart.
 */
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class Gray16ToRgbConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = default(int);
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			int rowDestination = row * destinationStride + destinationOffset;
			destinationIndex = rowDestination;
			int sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte value = source[sourceIndex++];
				sourceIndex++;
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
			}
		}
	}
}
