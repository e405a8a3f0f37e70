/// <summary>
/// Drops the fourth byte of each 4-byte pixel and copies the first three in order, so a row of
/// width w reads 4w bytes and writes 3w bytes in each stride-spaced row.
/// </summary>
internal sealed class Rgba32ToRgb24Converter : PixelRowConverterBase
{
	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + SourceStride * i;
			int destIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int sourceIndex = j * 4 + rowStart;
				byte first = source[sourceIndex++];
				byte second = source[sourceIndex++];
				byte third = source[sourceIndex];
				destination[destIndex++] = first;
				destination[destIndex++] = second;
				destination[destIndex++] = third;
			}
		}
	}
}
