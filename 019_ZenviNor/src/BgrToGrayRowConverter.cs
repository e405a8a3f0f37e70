/// <summary>
/// Writes one luminance byte for each 3-byte B,G,R pixel, using the weights 0.2126 for red, 0.7152
/// for green and 0.0722 for blue, with the fraction dropped by the cast. For example, pure green
/// 255 gives 182.376, which becomes 182. Source rows advance by the inherited DestStride.
/// </summary>
internal sealed class BgrToGrayRowConverter : PixelFormatConverter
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
				byte blue = source[position++];
				byte green = source[position++];
				byte red = source[position++];
				destination[target++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
			}
		}
	}
}
