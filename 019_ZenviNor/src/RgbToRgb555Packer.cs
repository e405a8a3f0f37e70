/// <summary>
/// Packs four-byte pixels into two-byte little-endian 5-5-5 values, with the first input byte in
/// the low five bits.
/// </summary>
internal sealed class RgbToRgb555Packer : ColorConverterBase
{
	protected override void PackRgbToRgb555(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth)
	{
		int num = 0;
		while (num < copyRows)
		{
			int num2 = pixOff + bqpo * num;
			int num3 = num * outWidth + outOff;
			int num4 = 0;
			while (num4 < copyHeight)
			{
				// Pixels are four bytes apart, and the fourth byte is never read.
				int num5 = num4 * 4 + num2;
				byte b = input[num5++];
				byte b2 = input[num5++];
				byte b3 = input[num5];
				// Each byte scales to 0..31 with rounding, so 128 gives 16 and 255 gives 31; the
				// masks keep the fields apart.
				int value = ((31 & (int)((double)b / 8.225806451612904 + 0.5)) | (31 & (int)((double)b2 / 8.225806451612904 + 0.5)) << 5 | (31 & (int)((double)b3 / 8.225806451612904 + 0.5)) << 10);
				output[num3++] = (byte)value;
				output[num3++] = (byte)((value & 65280) >> 8);
				num4++;
			}
			num++;
		}
	}
}
