/*
 * Converts rows of 4-byte RGB pixels to CMYK bytes. Each channel becomes 1 - value/255, K is the
 * minimum of the three, and C, M, Y are rescaled by (c - K) / (1 - K). Example: 255, 0, 0 gives C
 * 0, M 255, Y 255, K 0.
 */
using System;

internal sealed class RgbToCmykConverter2 : RowConverterBase
{
	protected override void ConvertRgbToCmykRows(byte[] src, int index, int scanlineStride, int width, int height, byte[] intData, int destStride, int normalScanlineStride)
	{
		for (int y = 0; y < height; y++)
		{
			int c = index + ckbn * y;
			int destIdx = y * normalScanlineStride + destStride;
			int x = c;
			for (int i = 0; i < width; i++)
			{
				double c1, c2, c3, m;
				c1 = 1 - ((double)src[x++] / 255); // make it normal
				c2 = 1 - ((double)src[x++] / 255);
				c3 = 1 - ((double)src[x++] / 255);
				x++;
				m = Math.Min(Math.Min(Math.Min(1.0, c1), c2), c3);

				// Near-black pixels, where 1 - K is about 0, get C, M, Y of 0 so the rescale never
				// divides by zero.
				if (Math.Abs(m - 1.0) < 0.001)
				{
					c3 = 0;
					c2 = 0;
					c1 = 0;
				}
				else
				{
					c1 = (c1 - m) / (1 - m);
					c2 = (c2 - m) / (1 - m);
					c3 = (c3 - m) / (1 - m);
				}

				intData[destIdx++] = (byte)Math.Max(0, Math.Min(255, 255 * c1));
				intData[destIdx++] = (byte)Math.Max(0, Math.Min(255, 255 * c2));
				intData[destIdx++] = (byte)Math.Max(0, Math.Min(255, 255 * c3));
				intData[destIdx++] = (byte)Math.Max(0, Math.Min(255, 255 * m));

			}
		}
	}
}
