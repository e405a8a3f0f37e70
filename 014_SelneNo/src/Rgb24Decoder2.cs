/// <summary>
/// Turns three-byte samples into opaque ARGB ints in pBits. The Y, Cb and Cr values are running
/// byte sums that wrap at 256 and persist in fields across calls. OnPixelRun advances them over
/// samples it does not write, and OnNewRow resets them to zero. Red uses Y and Cr, green uses all
/// three, and blue uses Y and Cb. Each is looked up in clsu at 256-entry offsets, summed, shifted
/// right by 16 and clamped to 0..255. The input advances rowStep, which is width / 8, bytes per
/// pixel.
/// </summary>
internal sealed class Rgb24Decoder2 : YCbCrConverter2
{
	private readonly int rowStep;

	private byte accumY;

	private byte accumCb;

	private byte accumCr;

	public Rgb24Decoder2(int width, int height, int stride, SelneNo.Rectangle rect, TiffOptionsSnapshot bitmap)
		: base(width, height, stride, rect, bitmap)
	{
		rowStep = width / 8;
	}

	protected override void CopyPixels(object pBits, ref int offset, byte[] data, int startPos, int endPos, int length)
	{
		int[] clsu = base.clsu;
		byte y = accumY;
		byte cb = accumCb;
		byte cr = accumCr;
		for (int i = 0; i < length; i++)
		{
			y += data[startPos];
			cb += data[startPos + 1];
			cr += data[startPos + 2];
			int red = clsu[y] + clsu[cr + 768] >> 16;
			int green = clsu[y + 256] + clsu[cb + 1024] + clsu[cr + 1280] >> 16;
			int blue = clsu[y + 512] + clsu[cb + 1536] >> 16;
			if (red < 0)
			{
				red = 0;
			}
			else if (red > 255)
			{
				red = 255;
			}
			if (green < 0)
			{
				green = 0;
			}
			else if (green > 255)
			{
				green = 255;
			}
			if (blue < 0)
			{
				blue = 0;
			}
			else if (blue > 255)
			{
				blue = 255;
			}
			red <<= 16;
			green <<= 8;
			((int[])pBits)[offset++] = unchecked((int)(0xFF000000u | (uint)red | (uint)green | (uint)blue));
			startPos += rowStep;
		}
		accumY = y;
		accumCb = cb;
		accumCr = cr;
	}

	protected override void OnPixelRun(byte[] pBits, int offset, int startPos, int length)
	{
		byte y = accumY;
		byte cb = accumCb;
		byte cr = accumCr;
		for (int i = 0; i < length; i++)
		{
			y += pBits[offset];
			cb += pBits[offset + 1];
			cr += pBits[offset + 2];
			offset += rowStep;
		}
		accumY = y;
		accumCb = cb;
		accumCr = cr;
	}

	protected override void OnNewRow()
	{
		accumY = 0;
		accumCb = 0;
		accumCr = 0;
	}
}
