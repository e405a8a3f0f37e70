using System.Runtime.CompilerServices;

namespace SelneNo;

internal sealed class GrayToYCbCrConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = 0;
		// Takes every second byte of the whole array as Y and ignores offsets. Cb and Cr get the
		// neutral value 128.
		for (int i = 0; i < source.Length; i += 2)
		{
			destination[destinationIndex] = source[i];
			destination[destinationIndex + 1] = 128;
			destination[destinationIndex + 2] = 128;
			destinationIndex += 3;
		}
	}
}
