/// <summary>
/// Converts 3-byte pixels, read as blue, green then red, into a gray byte weighted 0.2126 red,
/// 0.7152 green and 0.0722 blue, truncated. Each gray byte is followed by an opaque alpha of 255.
/// </summary>
internal sealed class RgbToGrayAlphaConverter : PixelRowConverterBase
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
				destination[destIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
				destination[destIndex++] = byte.MaxValue;
			}
		}
	}
}
