/// <summary>
/// Reads two bytes per source pixel, repeats the first byte three times in the output and ignores
/// the second. Source rows start TargetStride apart, and destination rows start destinationStride
/// apart.
/// </summary>
internal sealed class GrayToBgrExpander : PixelRowWriter
{
	protected sealed override void ConvertRows26(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int target;
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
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
