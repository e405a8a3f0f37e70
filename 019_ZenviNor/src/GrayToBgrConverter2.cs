/// <summary>
/// Expands 2-byte source pixels into 3-byte pixels. The first byte is copied to all three outputs
/// and the second is skipped. Source rows advance by DestStride, and destination rows advance by
/// destinationStride.
/// </summary>
internal sealed class GrayToBgrConverter2 : PixelFormatConverter
{
	protected sealed override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int target;
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + DestStride * row;
			int targetStart = row * destinationStride + destinationOffset;
			target = targetStart;
			int position = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte gray = source[position++];
				position++;
				destination[target++] = gray;
				destination[target++] = gray;
				destination[target++] = gray;
			}
		}
	}
}
