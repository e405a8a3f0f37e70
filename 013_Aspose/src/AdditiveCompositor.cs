/// <summary>
/// Decodes pixels stored as running differences. The first three bytes of each pixel are added,
/// wrapping modulo 256, to sums kept in the three accumulator fields, and those sums carry across
/// calls until ResetAccumulators zeroes them. CompositeRows maps each new triple through the
/// inherited table eyx to an opaque packed pixel. AccumulateRows advances the same sums without
/// writing anything.
/// </summary>
internal sealed class AdditiveCompositor : PixelDecoder2
{
	private readonly int bytesPerPixel;

	private byte accumulator0;

	private byte accumulator1;

	private byte accumulator2;

	public AdditiveCompositor(int bitsPerPixel, int channelCount, int compression, BlockRegion size, DecodeOptions options)
		: base(bitsPerPixel, channelCount, compression, size, options)
	{
		bytesPerPixel = bitsPerPixel / 8;
	}

	protected override void CompositeRows(object target, ref int position, byte[] data, int offset, int length, int count)
	{
		int[] pixels = (int[])target;
		int first = (int)accumulator0;
		int second = (int)accumulator1;
		int third = (int)accumulator2;
		int[] table = eyx;
		for (int i = 0; i < count; i++)
		{
			// The byte cast wraps the sum: a running value of 250 plus a data byte of 10 becomes
			// 4.
			first = (byte)(data[offset] + first);
			second = (byte)(data[offset + 1] + second);
			third = (byte)(data[offset + 2] + third);
			// Six 256-entry segments of eyx are read, at offsets 0 to 1536. Addition binds tighter
			// than the shift, so the summed fixed-point values are shifted right 16 bits before
			// they are clamped to 0..255.
			int red = table[first] + table[third + 768] >> 16;
			int green = table[first + 256] + table[second + 1024] + table[third + 1280] >> 16;
			int blue = table[first + 512] + table[second + 1536] >> 16;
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
			int pixel = (int)(0xFF000000u | (uint)red | (uint)green | (uint)blue);
			pixels[position++] = pixel;
			offset += bytesPerPixel;
		}
		// Stored back so that the next call continues from this pixel's values.
		accumulator0 = (byte)first;
		accumulator1 = (byte)second;
		accumulator2 = (byte)third;
	}

	protected override void AccumulateRows(byte[] data, int offset, int length, int count)
	{
		int first = accumulator0;
		int second = accumulator1;
		int third = accumulator2;
		for (int i = 0; i < count; i++)
		{
			first = (byte)(data[offset] + first);
			second = (byte)(data[offset + 1] + second);
			third = (byte)(data[offset + 2] + third);
			offset += bytesPerPixel;
		}
		accumulator0 = (byte)first;
		accumulator1 = (byte)second;
		accumulator2 = (byte)third;
	}

	protected override void ResetAccumulators()
	{
		accumulator0 = 0;
		accumulator1 = 0;
		accumulator2 = 0;
	}
}
