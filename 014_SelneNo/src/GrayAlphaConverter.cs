/// <summary>
/// Reads four-byte pixels as blue, green, red, alpha and writes two bytes for each: the truncated
/// sum of the colour channels weighted 0.2126, 0.7152 and 0.0722, then the unchanged alpha.
/// </summary>
internal sealed class GrayAlphaConverter : RowConverterBase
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
				byte blue = source[inputIndex++];
				byte green = source[inputIndex++];
				byte red = source[inputIndex++];
				byte alpha = source[inputIndex++];
				destination[outputIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
				destination[outputIndex++] = alpha;
			}
		}
	}
}
