/// <summary>
/// Keeps the first byte of each 3-byte source pixel and drops the next two, giving one destination
/// byte per pixel. Source rows step by TargetStride, and destination rows step by
/// destinationStride.
/// </summary>
internal sealed class FirstChannelExtractor : PixelRowWriter
{
	protected sealed override void ConvertRows25(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			int position = sourceOffset + TargetStride * row;
			int target = destinationOffset + destinationStride * row;
			for (int column = 0; column < width; column++)
			{
				byte first = source[position++];
				_ = source[position++];
				_ = source[position++];
				destination[target++] = first;
			}
		}
	}
}
