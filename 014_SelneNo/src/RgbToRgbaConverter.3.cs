/// <summary>
/// Copies each three-byte source pixel unchanged and appends an opaque 255, turning three bytes per
/// pixel into four; source rows start ckbn bytes apart, destination rows destinationStride apart.
/// </summary>
internal sealed class RgbToRgbaConverter : RowConverterBase
{
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + ckbn * i;
			outputIndex = i * destinationStride + destinationOffset;
			int inputIndex;
			for (int j = 0; j < width; j++)
			{
				inputIndex = j * 3 + rowStart;
				byte first = source[inputIndex++];
				byte second = source[inputIndex++];
				byte third = source[inputIndex];
				destination[outputIndex++] = first;
				destination[outputIndex++] = second;
				destination[outputIndex++] = third;
				destination[outputIndex++] = byte.MaxValue;
			}
		}
	}
}
