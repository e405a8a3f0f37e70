/// <summary>
/// Converts three-byte pixels stored blue, green, red into one gray byte followed by an alpha byte
/// of 255.
/// </summary>
internal sealed class RgbToGrayAlphaConverter : GrayscaleConverterBase
{
	protected override void ConvertRgbToGrayAlpha(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth)
	{
		int num = 0;
		while (num < copyRows)
		{
			int num2 = pixOff + abov * num;
			int num3 = num * outWidth + outOff;
			int num4 = 0;
			while (num4 < copyHeight)
			{
				byte b = input[num2++];
				byte b2 = input[num2++];
				byte b3 = input[num2++];
				// The cast truncates the weighted sum; for example, red 255 alone gives 54.
				output[num3++] = (byte)(0.2126 * (double)b3 + 0.7152 * (double)b2 + 0.0722 * (double)b);
				output[num3++] = byte.MaxValue;
				num4++;
			}
			num++;
		}
	}
}
