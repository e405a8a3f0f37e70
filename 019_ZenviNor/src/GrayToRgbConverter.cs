/// <summary>
/// Expands each one-byte gray sample into three equal bytes, row by row, with each row's start
/// taken from its own stride and offset.
/// </summary>
internal sealed class GrayToRgbConverter
	: PixelConverterBase
{
	protected override void ConvertPixels(
		byte[] srcData,
		int srcOffset,
		int srcStride,
		int colBytes,
		int height,
		byte[] dstData,
		int dstOffset,
		int dstStride)
	{
		for (int y = 0; y < height; ++y)
		{
			int pos = srcOffset + srcStride * y;
			int posCol = y * dstStride + dstOffset;
			for (int i = 0; i < colBytes; i++)
			{
				byte p = srcData[pos + i];
				// Source column i fills destination bytes 3i to 3i+2, so each destination row
				// needs at least three times colBytes.
				dstData[posCol++] = p;
				dstData[posCol++] = p;
				dstData[posCol++] = p;
			}
		}
	}
}
