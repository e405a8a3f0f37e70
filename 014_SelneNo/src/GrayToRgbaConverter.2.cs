/// <summary>
/// Repeats each one-byte source pixel four times, so the fourth output byte also holds the gray
/// value rather than an opaque 255; source rows start ckbn bytes apart.
/// </summary>
internal sealed class GrayToRgbaConverter : RowConverterBase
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
				destination[outputIndex++] = gray;
			}
		}
	}
}
