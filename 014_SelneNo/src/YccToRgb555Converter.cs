/// <summary>
/// Converts YCbCr pixels, with Y first, then Cb, then Cr, into 15-bit packed pixels using the
/// BT.601 weights in 16.16 fixed point. BuildLookupTable fills seven 256-entry segments: Y×65536
/// three times, then 1.402, −0.344, −0.714 and 1.772 times (value−128). ConvertPixels adds the
/// segments together, shifts right by 16 and clamps each channel to 0–255. Without the clamp, Y=255
/// with Cr=255 gives about 433, which the 5-bit mask would wrap. Channels are divided by 8.2258 and
/// rounded, first channel highest. For example, (128,128,128) gives 0x4210, written as bytes 0x10
/// then 0x42.
/// </summary>
internal sealed class YccToRgb555Converter : YCbCrDecoderBase
{
	private double redWeight;

	private double greenWeight;

	private double blueWeight;

	private int[] lookupTable;

	public YccToRgb555Converter()
	{
		redWeight = 0.299;
		greenWeight = 0.587;
		blueWeight = 0.114;
		BuildLookupTable();
	}

	protected override void ConvertPixels(byte[] src, int startIndex, int srcStride, int width, int height, byte[] dst, int dstStartIndex, int dstStride)
	{
		for (int i = 0; i < height; i++)
		{
			int num = startIndex + TargetStride * i;
			int num2 = i * dstStride + dstStartIndex;
			for (int j = 0; j < width; j++)
			{
				int num3 = j * 3 + num;
				byte b = src[num3++];
				byte b2 = src[num3++];
				byte b3 = src[num3];
				int num6 = (lookupTable[b] + lookupTable[b3 + 768]) >> 16;
				int num7 = (lookupTable[b + 256] + lookupTable[b2 + 1024] + lookupTable[b3 + 1280]) >> 16;
				int num8 = (lookupTable[b + 512] + lookupTable[b2 + 1536]) >> 16;
				if (num6 < 0)
				{
					num6 = 0;
				}
				else if (num6 > 255)
				{
					num6 = 255;
				}
				if (num7 < 0)
				{
					num7 = 0;
				}
				else if (num7 > 255)
				{
					num7 = 255;
				}
				if (num8 < 0)
				{
					num8 = 0;
				}
				else if (num8 > 255)
				{
					num8 = 255;
				}
				int num9 = ((int)((double)num8 / 8.225806451612904 + 0.5) & 0x1F) | (((int)((double)num7 / 8.225806451612904 + 0.5) & 0x1F) << 5) | (((int)((double)num6 / 8.225806451612904 + 0.5) & 0x1F) << 10);
				dst[num2++] = (byte)num9;
				dst[num2++] = (byte)((num9 & 0xFF00) >> 8);
			}
		}
	}

	private static int ToFixedPoint(double value)
	{
		return (int)(value * 65536.0 + 0.5);
	}

	private void BuildLookupTable()
	{
		double num = 2.0 - 2.0 * redWeight;
		double num2 = blueWeight * (2.0 - 2.0 * blueWeight) / greenWeight;
		double num3 = redWeight * (2.0 - 2.0 * redWeight) / greenWeight;
		double num4 = 2.0 - 2.0 * blueWeight;
		lookupTable = new int[1792];
		for (int i = 0; i < 256; i++)
		{
			lookupTable[i] = 65536 * i;
			lookupTable[i + 256] = 65536 * i;
			lookupTable[i + 512] = 65536 * i;
			lookupTable[i + 768] = ToFixedPoint(num) * (i - 128);
			lookupTable[i + 1024] = -ToFixedPoint(num2) * (i - 128);
			lookupTable[i + 1280] = -ToFixedPoint(num3) * (i - 128);
			lookupTable[i + 1536] = ToFixedPoint(num4) * (i - 128);
		}
	}
}
