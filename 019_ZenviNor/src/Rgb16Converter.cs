/// <summary>
/// Expands 16-bit little-endian pixels to four bytes per pixel, with the top colour field written
/// third and the alpha byte set to 255. ProcessForward reads three 5-bit fields and never reads bit
/// 15. ProcessReverse reads a 5-6-5 layout.
/// </summary>
internal sealed class Rgb16Converter : ChunkTransformer
{
	protected override void ProcessForward(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		for (int i = 0; i < numRows; i++)
		{
			int num = offset + TargetStride * i;
			int num2 = i * inc + di;
			for (int j = 0; j < count; j++)
			{
				int num3 = j * 2;
				int num4 = src[num + num3] | (src[num + num3 + 1] << 8);
				// 8.2258… is 255/31, so a 5-bit value of 31 becomes 255.5, which truncates to 255,
				// and 0 stays 0. The +0.5 rounds the other values to the nearest byte.
				byte b = (byte)(8.225806451612904 * (double)((num4 & 0x7C00) >> 10) + 0.5);
				byte b2 = (byte)(8.225806451612904 * (double)((num4 & 0x3E0) >> 5) + 0.5);
				byte b3 = (byte)(8.225806451612904 * (double)(num4 & 0x1F) + 0.5);
				dest[num2++] = b3;
				dest[num2++] = b2;
				dest[num2++] = b;
				dest[num2++] = byte.MaxValue;
			}
		}
	}

	protected override void ProcessReverse(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		for (int i = 0; i < numRows; i++)
		{
			int num = offset + TargetStride * i;
			int num2 = i * inc + di;
			for (int j = 0; j < count; j++)
			{
				int num3 = j * 2;
				int num4 = src[num + num3] | (src[num + num3 + 1] << 8);
				byte b = (byte)(8.225806451612904 * (double)((num4 & 0xF800) >> 11) + 0.5);
				// 4.0476… is 255/63 and scales the 6-bit middle field the same way.
				byte b2 = (byte)(4.0476190476190474 * (double)((num4 & 0x7E0) >> 5) + 0.5);
				byte b3 = (byte)(8.225806451612904 * (double)(num4 & 0x1F) + 0.5);
				dest[num2++] = b3;
				dest[num2++] = b2;
				dest[num2++] = b;
				dest[num2++] = byte.MaxValue;
			}
		}
	}
}
