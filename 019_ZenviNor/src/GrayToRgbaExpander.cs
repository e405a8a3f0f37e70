/// <summary>
/// Expands gray samples to four output bytes per pixel: the gray value three times, then 255.
/// </summary>
internal sealed class GrayToRgbaExpander : ColorConverterBase
{
	protected override void ExpandGrayToRgba(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth)
	{
		int num = 0;
		while (num < copyRows)
		{
			int num2 = pixOff + bqpo * num;
			int num3 = num * outWidth + outOff;
			int num4 = 0;
			while (num4 < copyHeight)
			{
				byte b = input[num2];
				output[num3++] = b;
				output[num3++] = b;
				output[num3++] = b;
				output[num3++] = 255;
				// Input pixels are two bytes apart, and only the first byte of each pair is read.
				num2 += 2;
				num4++;
			}
			num++;
		}
	}
}
