/// <summary>
/// Converts rows of 4-byte pixels by swapping the first and third byte of each pixel and keeping
/// the second and fourth, which turns BGRA order into RGBA and back. Source rows are stepped by
/// DestStride, and output rows by lineSize.
/// </summary>
internal sealed class Rgb32Converter : PixelFormatConverter
{
	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceXOffset, int dataWidth, int dataHeight, byte[] container, int containerOffset, int lineSize)
	{
		for (int i = 0; i < dataHeight; i++)
		{
			int num = sourceOffset + DestStride * i;
			int num2 = i * lineSize + containerOffset;
			int num3 = num;
			for (int j = 0; j < dataWidth; j++)
			{
				byte b = source[num3++];
				byte b2 = source[num3++];
				byte b3 = source[num3++];
				byte b4 = source[num3++];
				container[num2++] = b3;
				container[num2++] = b2;
				container[num2++] = b;
				container[num2++] = b4;
			}
		}
	}
}
