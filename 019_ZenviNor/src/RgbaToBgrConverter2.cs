/// <summary>
/// Converts 4-byte pixels into 3-byte pixels by reversing the first three bytes and dropping the
/// fourth. Each source row starts TargetStride × row bytes past offset.
/// </summary>
internal sealed class RgbaToBgrConverter2 : PixelRowWriter
{
	protected override void ConvertRows22(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		for (int i = 0; i < numRows; i++)
		{
			int num = offset + TargetStride * i;
			int num2 = i * inc + di;
			int num3 = num;
			for (int j = 0; j < count; j++)
			{
				byte b = src[num3++];
				byte b2 = src[num3++];
				byte b3 = src[num3++];
				num3++;
				dest[num2++] = b3;
				dest[num2++] = b2;
				dest[num2++] = b;
			}
		}
	}
}
