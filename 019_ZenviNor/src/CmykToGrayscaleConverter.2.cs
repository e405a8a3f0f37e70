/*
 * Turns each 4-byte CMYK pixel into one gray byte. Each of the first three channels is scaled by K
 * to give red, green and blue, and these are mixed with the luma weights 0.2126, 0.7152 and
 * 0.0722.
 */
using System;

internal sealed class CmykToGrayscaleConverter : ChannelConverterBase
{
	public CmykToGrayscaleConverter()
	{
	}

	protected override void ConvertPixels(byte[] result, int offset, int xStart, int width, int height, byte[] buffer, int bufferOffset, int bufferStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = offset + Stride * i;
			int num2 = i * bufferStride + bufferOffset;
			for (int j = 0; j < width; j++)
			{
				double num3 = 1.0 - (double)(int)result[num++] / 255.0;
				double num4 = 1.0 - (double)(int)result[num++] / 255.0;
				double num5 = 1.0 - (double)(int)result[num++] / 255.0;
				double num6 = 1.0 - (double)(int)result[num++] / 255.0;
				// 1 - num3 gives back the raw byte over 255, so red equals C·K/255 on the raw
				// bytes. When every byte is 255 the result is 255, and a K byte of 0 gives 0
				// whatever C is.
				double num7 = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num3) * (1.0 - num6)));
				double num8 = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num4) * (1.0 - num6)));
				double num9 = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num5) * (1.0 - num6)));
				// The three weights add up to 1, so the mix stays within 0..255 before the cast
				// truncates it.
				buffer[num2++] = (byte)(0.2126 * num7 + 0.7152 * num8 + 0.0722 * num9);
			}
		}
	}
}
