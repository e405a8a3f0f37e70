/// <summary>
/// Copies each 3-byte pixel unchanged and in order, then appends 255 as a fourth byte. Source rows
/// are read at SourceStride spacing and destination rows are written at destinationStride spacing.
/// </summary>
internal sealed class RgbToRgbaConverter : PixelRowConverterBase
{
	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + SourceStride * i;
			int destIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int sourceIndex = j * 3 + rowStart;
				byte first = source[sourceIndex++];
				byte second = source[sourceIndex++];
				byte third = source[sourceIndex];
				destination[destIndex++] = first;
				destination[destIndex++] = second;
				destination[destIndex++] = third;
				destination[destIndex++] = byte.MaxValue;
			}
		}
	}
}
