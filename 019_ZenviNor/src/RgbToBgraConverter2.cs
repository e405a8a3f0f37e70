/// <summary>
/// Turns 3-byte pixels into 4-byte pixels by swapping the first and third bytes and adding 255 as
/// the fourth byte. Each source row starts DestStride × row bytes past offset.
/// </summary>
internal sealed class RgbToBgraConverter2 : PixelFormatConverter
{
	protected override void ConvertRows(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		for (int i = 0; i < numRows; i++)
		{
			int num = offset + DestStride * i;
			int num2 = i * inc + di;
			int num3 = num;
			for (int j = 0; j < count; j++)
			{
				byte b = src[num3++];
				byte b2 = src[num3++];
				byte b3 = src[num3++];
				dest[num2++] = b3;
				dest[num2++] = b2;
				dest[num2++] = b;
				dest[num2++] = byte.MaxValue;
			}
		}
	}
}
