/// <summary>
/// Decodes 16-bit little-endian 5-5-5 pixels to opaque ARGB, looks up the nearest palette index for
/// each, and packs several indices per output byte, with earlier pixels in higher bits.
/// </summary>
internal sealed class Rgb555ToIndexedPacker : BitPackerBase
{
	protected override void PackRgb555ToIndexed(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth, int bypp)
	{
		int num = 0;
		while (num < copyRows)
		{
			int num2 = pixOff + this.abov * num;
			int num3 = num * outWidth + outOff;
			int shift = bypp;
			int num4 = 0;
			while (num4 < copyHeight)
			{
				int num9 = num4 * this.dmgl;
				int num5 = (int)(input[num2 + num9] | input[num2 + num9 + 1] << 8);
				// Scales 5 bits to 8 by 255/31 with rounding: 31 gives 255, and 16 gives 132.
				int num6 = (int)(8.225806451612904 * (double)((num5 & 31744) >> 10) + 0.5);
				int num7 = (int)(8.225806451612904 * (double)((num5 & 992) >> 5) + 0.5);
				int num8 = (int)(8.225806451612904 * (double)(num5 & 31) + 0.5);
				int pixel = -16777216 | num6 << 16 | num7 << 8 | num8;
				int nearestColorIndex = PaletteLookup.GetNearestColorIndex(pixel);
				if (nearestColorIndex > this.dmgh)
				{
					nearestColorIndex = this.abpf;
				}
				byte b2 = (byte)(nearestColorIndex << shift);
				this.arly |= b2;
				shift -= this.abor;
				// Flushes when no room remains or the row ends, so rows never share a byte; for
				// example, with abor and bypp both 4, two indices fill a byte.
				if (shift < 0 || num4 + 1 == copyHeight)
				{
					shift = this.dmgj;
					output[num3++] = this.arly;
					this.arly = 0;
				}
				num4++;
			}
			num++;
		}
	}
}
