/*
 * Collects incoming bytes three at a time and, once a triple is complete, writes it to the output
 * in reversed order as one 24-bit pixel.
 */
using SelneNo;

internal sealed class Bgr24Packer : PixelRunDecoder
{
	private readonly byte[] pending = new byte[3];

	public Bgr24Packer()
	{
	}

	public override PixelDataFormat GetPixelFormat()
	{
		return PixelDataFormat.Rgb24Bpp;
	}

	public override int DecodeByte(byte value, byte[] output, int offset)
	{
		pending[remainingBits++] = value;

		if (remainingBits == 3)
		{
			output[offset++] = pending[2];
			output[offset++] = pending[1];
			output[offset] = pending[0];

			remainingBits = 0;

			return 3;
		}

		return 0;
	}
}
