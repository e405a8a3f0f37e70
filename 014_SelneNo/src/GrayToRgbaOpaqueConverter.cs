/// <summary>
/// Expands each one-byte source pixel to four bytes, the gray value three times and then 255;
/// source rows start ckbn bytes apart, destination rows destinationStride apart.
/// </summary>
internal sealed class GrayToRgbaOpaqueConverter : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			outputIndex = i * destinationStride + destinationOffset;
			for (int j = 0; j < width; j++)
			{
				int inputIndex = j + rowStart;
				byte gray = source[inputIndex];
				destination[outputIndex++] = gray;
				destination[outputIndex++] = gray;
				destination[outputIndex++] = gray;
				destination[outputIndex++] = byte.MaxValue;
			}
		}
	}
}
