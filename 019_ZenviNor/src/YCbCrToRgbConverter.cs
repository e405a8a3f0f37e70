internal sealed partial class YCbCrToRgbConverter : YCbCrConverterBase
{
	/// <summary>
	/// The weights must be set before BuildTable, because every table entry is derived from them.
	/// </summary>
	public YCbCrToRgbConverter()
	{
		redWeight = 0.299;
		greenWeight = 0.587;
		blueWeight = 0.114;
		BuildTable();
	}

	/// <summary>
	/// Fills seven 256-entry segments in 16.16 fixed point. Entries 0–767 hold Y·65536 three times.
	/// Entries 768 onward hold Cr→R (1.402), Cb→G (−0.34414), Cr→G (−0.71414) and Cb→B (1.772),
	/// each times (value − 128).
	/// </summary>
	private void BuildTable()
	{
		double num = 2.0 - 2.0 * redWeight;
		double num2 = blueWeight * (2.0 - 2.0 * blueWeight) / greenWeight;
		double num3 = redWeight * (2.0 - 2.0 * redWeight) / greenWeight;
		double num4 = 2.0 - 2.0 * blueWeight;
		conversionTable = new int[1792];
		for (int i = 0; i < 256; i++)
		{
			conversionTable[i] = 65536 * i;
			conversionTable[i + 256] = 65536 * i;
			conversionTable[i + 512] = 65536 * i;
			conversionTable[i + 768] = ToFixed(num) * (i - 128);
			conversionTable[i + 1024] = -ToFixed(num2) * (i - 128);
			conversionTable[i + 1280] = -ToFixed(num3) * (i - 128);
			conversionTable[i + 1536] = ToFixed(num4) * (i - 128);
		}
	}

	private static int ToFixed(double val)
	{
		// Rounds to the nearest 1/65536 for non-negative input: 1.402 becomes 91881.47 + 0.5,
		// which truncates to 91881.
		return (int)(val * 65536.0 + 0.5);
	}

	protected override void ConvertRows19(byte[] src, int offset, int step, int count, int numRows, byte[] dest, int di, int inc)
	{
		int num = 0;
		for (int i = 0; i < numRows; i++)
		{
			num = offset + TargetStride * i;
			int num2 = di + inc * i;
			for (int j = 0; j < count; j++)
			{
				byte b = src[num++];
				byte b2 = src[num++];
				byte b3 = src[num++];
				// The second byte is Cb and the third is Cr. The arithmetic right shift by 16
				// floors negative sums. Y = Cb = Cr = 128 gives 128, 128, 128.
				int num3 = (conversionTable[b] + conversionTable[b3 + 768]) >> 16;
				int num4 = (conversionTable[b + 256] + conversionTable[b2 + 1024] + conversionTable[b3 + 1280]) >> 16;
				int num5 = (conversionTable[b + 512] + conversionTable[b2 + 1536]) >> 16;
				if (num3 < 0)
				{
					num3 = 0;
				}
				else if (num3 > 255)
				{
					num3 = 255;
				}
				if (num4 < 0)
				{
					num4 = 0;
				}
				else if (num4 > 255)
				{
					num4 = 255;
				}
				if (num5 < 0)
				{
					num5 = 0;
				}
				else if (num5 > 255)
				{
					num5 = 255;
				}
				dest[num2++] = (byte)num3;
				dest[num2++] = (byte)num4;
				dest[num2++] = (byte)num5;
			}
		}
	}
}
