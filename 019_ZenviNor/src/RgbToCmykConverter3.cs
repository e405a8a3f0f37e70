/*
 * Converts each 3-byte pixel into four bytes. The first three bytes come from the inverted input
 * bytes after the shared minimum K has been taken out and the rest rescaled. K itself is the
 * fourth byte. For example, (255, 0, 0) inverts to 0, 1, 1 with K = 0 and gives 0, 255, 255, 0. A
 * mid gray of 128 gives 0, 0, 0 and 127.
 */
using System;

internal sealed class RgbToCmykConverter3 : PixelRowWriter
{
	protected override void ConvertRows17(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		int num = 0;
		ChannelInfo.fgpe();
		int num2 = 0;
		while (num2 < numRows)
		{
			int num6 = offset + TargetStride * num2;
			num = num2 * inc + di;
			for (int j = 0; j < count; j++)
			{
				double num3 = 1.0 - (double)src[num6++] / 255.0;
				double num4 = 1.0 - (double)src[num6++] / 255.0;
				double num7 = 1.0 - (double)src[num6++] / 255.0;
				double num5 = Math.Min(Math.Min(Math.Min(1.0, num3), num4), num7);
				// Pure black makes K 1, which would make the rescale divide by zero, so the three
				// colour parts are set to 0 instead.
				if (Math.Abs(num5 - 1.0) < 0.001)
				{
					num7 = 0.0;
					num4 = 0.0;
					num3 = 0.0;
				}
				else
				{
					num3 = (num3 - num5) / (1.0 - num5);
					num4 = (num4 - num5) / (1.0 - num5);
					num7 = (num7 - num5) / (1.0 - num5);
				}
				dest[num++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num3));
				dest[num++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num4));
				dest[num++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num7));
				dest[num++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num5));
			}
			num2++;
		}
	}
}
