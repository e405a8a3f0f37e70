/*
 * Expands 8-bit gray by copying each source byte into four consecutive destination bytes, the
 * fourth included, so that byte also holds the gray value. Source rows start TargetStride bytes
 * apart and destination rows destinationStride bytes apart.
 */
using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class GrayToRgbaConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = default(int);
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			destinationIndex = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++)
			{
				int sourceIndex = column + rowStart;
				byte value = source[sourceIndex];
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
				destination[destinationIndex++] = value;
			}
		}
	}
}
