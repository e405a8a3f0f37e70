internal sealed partial class YccToRgbConverter : DitherBase
{
	public YccToRgbConverter()
	{
		// These are the BT.601 luma weights for red, green and blue, and they must be set before
		// BuildLookupTable reads them.
		this.asvx = 0.299;
		this.asvy = 0.587;
		this.asvz = 0.114;
		this.BuildLookupTable();
	}

	private void BuildLookupTable()
	{
		// The derived factors are 1.402 for Cr to red, 0.34414 for Cb to green, 0.71414 for Cr to
		// green, and 1.772 for Cb to blue.
		double num = 2.0 - 2.0 * this.asvx;
		double num2 = this.asvz * (2.0 - 2.0 * this.asvz) / this.asvy;
		double num3 = this.asvx * (2.0 - 2.0 * this.asvx) / this.asvy;
		double num4 = 2.0 - 2.0 * this.asvz;
		// Holds seven 256-entry segments in 16.16 fixed point: Y three times, then the four chroma
		// terms with 128 subtracted from the chroma value.
		this.aswa = new int[1792];
		for (int i = 0; i < 256; i++)
		{
			this.aswa[i] = 65536 * i;
			this.aswa[i + 256] = 65536 * i;
			this.aswa[i + 512] = 65536 * i;
			this.aswa[i + 768] = ToFixedPoint(num) * (i - 128);
			this.aswa[i + 1024] = -ToFixedPoint(num2) * (i - 128);
			this.aswa[i + 1280] = -ToFixedPoint(num3) * (i - 128);
			this.aswa[i + 1536] = ToFixedPoint(num4) * (i - 128);
		}
	}

	private static int ToFixedPoint(double value)
	{
		// Rounds to 16.16 fixed point; for example, 1.402 gives 91881.
		int result = (int)(value * 65536.0 + 0.5);
		return result;
	}

	protected override void ConvertYccToRgb(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth)
	{
		int num = 0;
		while (num < copyRows)
		{
			int num2 = pixOff + bqpo * num;
			int num3 = outOff + outWidth * num;
			for (int i = 0; i < copyHeight; i++)
			{
				byte b = input[num2++];
				byte b2 = input[num2++];
				byte b3 = input[num2++];
				// Input order is Y, Cb, Cr; the whole sum is shifted because + binds before >>, so
				// Y 100 and Cr 200 give (6553600 + 91881*72) >> 16 = 200.
				int num4 = this.aswa[(int)b] + this.aswa[b3 + 768] >> 16;
				int num5 = this.aswa[(int)b + 256] + this.aswa[b2 + 1024] + this.aswa[b3 + 1280] >> 16;
				int num6 = this.aswa[(int)b + 512] + this.aswa[b2 + 1536] >> 16;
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
				if (num6 < 0)
				{
					num6 = 0;
				}
				else if (num6 > 255)
				{
					num6 = 255;
				}
				output[num3++] = (byte)num4;
				output[num3++] = (byte)num5;
				output[num3++] = (byte)num6;
			}
			num++;
		}
	}
}
