/*
 * Converts one 4-byte float per pixel into four bytes. The fourth byte is 255 × min(1, value/255).
 * The first three bytes are equal and come from what is left above that clamped part. For a value
 * of 127.5, the clamped part is 0.5 and the leftover is (0.5 − 0.5)/0.5 = 0, giving bytes 0, 0, 0
 * and 127.
 */
using System;

internal sealed class FloatToGrayConverter : PixelRowWriter
{
	protected override void ConvertRows20(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		for (int i = 0; i < numRows; i++)
		{
			int num = offset + TargetStride * i;
			int num2 = i * inc + di;
			for (int j = 0; j < count; j++)
			{
				int num3 = j * 4 + num;
				double num4 = BitConverter.ToSingle(src, num3) / 255.0;
				double num5 = Math.Min(1.0, num4);
				// When the clamped part is about 1, the leftover is set to 0 so that the division
				// below never divides by zero.
				if (Math.Abs(num5 - 1.0) < 0.001)
				{
					num4 = 0.0;
				}
				else
				{
					num4 = (num4 - num5) / (1.0 - num5);
				}
				byte b = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num4));
				dest[num2++] = b;
				dest[num2++] = b;
				dest[num2++] = b;
				dest[num2++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num5));
			}
		}
	}
}
