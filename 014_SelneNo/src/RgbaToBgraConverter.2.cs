/// <summary>
/// Reads three bytes per pixel and writes four: the same bytes in reverse order followed by 255, so
/// source bytes 10, 20, 30 become 30, 20, 10, 255.
/// </summary>
internal sealed class RgbaToBgraConverter : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			outputIndex = i * destinationStride + destinationOffset;
			int inputIndex = rowStart;
			for (int j = 0; j < width; j++)
			{
				byte first = source[inputIndex++];
				byte second = source[inputIndex++];
				byte third = source[inputIndex++];
				destination[outputIndex++] = third;
				destination[outputIndex++] = second;
				destination[outputIndex++] = first;
				destination[outputIndex++] = byte.MaxValue;
			}
		}
	}
}
