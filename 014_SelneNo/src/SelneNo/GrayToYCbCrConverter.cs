using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class GrayToYCbCrConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		// Source rows start TargetStride bytes apart from sourceOffset and destination rows
		// destinationStride bytes apart from destinationOffset. Every second source byte is taken
		// as Y; Cb and Cr get the neutral value 128.
		for (int row = 0; row < height; row++)
		{
			int sourceIndex = sourceOffset + TargetStride * row;
			int destinationIndex = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++, sourceIndex += 2)
			{
				destination[destinationIndex] = source[sourceIndex];
				destination[destinationIndex + 1] = 128;
				destination[destinationIndex + 2] = 128;
				destinationIndex += 3;
			}
		}
	}
}
