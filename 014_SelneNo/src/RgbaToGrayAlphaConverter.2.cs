/// <summary>
/// Converts 4-byte pixels, read as blue, green, red and alpha, into two bytes. The first is gray
/// weighted 0.2126 red, 0.7152 green and 0.0722 blue, truncated; the second is the source alpha
/// unchanged.
/// </summary>
internal sealed class RgbaToGrayAlphaConverter : PixelRowConverterBase
{
	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int sourceIndex = sourceOffset + SourceStride * i;
			int destIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				byte blue = source[sourceIndex++];
				byte green = source[sourceIndex++];
				byte red = source[sourceIndex++];
				byte alpha = source[sourceIndex++];
				destination[destIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
				destination[destIndex++] = alpha;
			}
		}
	}
}
