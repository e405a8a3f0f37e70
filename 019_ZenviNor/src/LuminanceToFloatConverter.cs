/*
 * Turns each 3-byte pixel into one 4-byte float of luminance, written one after another in dest.
 * The third byte gets weight 0.2126 and the first gets 0.0722. The result is not normalised: white
 * (255, 255, 255) gives about 255.0.
 */
using System;

internal sealed class LuminanceToFloatConverter : PixelRowWriter
{
	protected override void ConvertRows21(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		int num = 0;
		for (int i = 0; i < numRows; i++)
		{
			int num2 = offset + TargetStride * i;
			int num3 = i * inc + di;
			// num is the write cursor in dest and is reset at the start of each row.
			num = num3;
			for (int j = 0; j < count; j++)
			{
				byte b = src[num2++];
				byte b2 = src[num2++];
				byte b3 = src[num2++];
				byte[] array = BitConverter.GetBytes(0.2126f * (float)(int)b3 + 0.7152f * (float)(int)b2 + 0.0722f * (float)(int)b);
				Buffer.BlockCopy(array, 0, dest, num, array.Length);
				num += array.Length;
			}
		}
	}
}
