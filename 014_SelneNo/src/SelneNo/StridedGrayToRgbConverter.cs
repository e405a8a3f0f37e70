/*
 * Turns 2-byte gray samples into RGB by copying the first byte of each pair into three destination
 * bytes and skipping the second. Source rows start TargetStride bytes apart from sourceOffset, and
 * destination rows destinationStride bytes apart.
 */
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class StridedGrayToRgbConverter : PixelRowConverter3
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
				byte value = source[sourceIndex];
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
				sourceIndex += 2;
			}
		}
	}
}
