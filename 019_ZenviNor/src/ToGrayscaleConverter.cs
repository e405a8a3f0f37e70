/// <summary>
/// Reduces 3-byte pixels to one gray byte each. The third byte is weighted 0.2126 as red and the
/// first 0.0722 as blue, and the result is truncated toward zero.
/// </summary>
internal sealed class ToGrayscaleConverter : PixelFormatConverter
{
	protected override void ConvertRows(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		for (int i = 0; i < numRows; i++)
		{
			int num = offset + DestStride * i;
			int num2 = i * inc + di;
			int num3 = num2;
			for (int j = 0; j < count; j++)
			{
				byte b = src[num++];
				byte b2 = src[num++];
				byte b3 = src[num++];
				dest[num3++] = (byte)(0.2126 * (double)(int)b3 + 0.7152 * (double)(int)b2 + 0.0722 * (double)(int)b);
			}
		}
	}
}
