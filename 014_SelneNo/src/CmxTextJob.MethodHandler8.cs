/// <summary>
/// Takes incoming bytes one at a time into a three-byte buffer. Until the third byte arrives it
/// returns 0. On the third it writes the bytes with the first and third swapped, returns 3 and
/// restarts: 10, 20, 30 writes 30, 20, 10.
/// </summary>
internal sealed class Rgb24PixelPacker : PixelDecoder
{
	private readonly byte[] pixel = new byte[3];
	public Rgb24PixelPacker()
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override SelneNo.PixelDataFormat GetPixelFormat()
	{
		return SelneNo.PixelDataFormat.Rgb24Bpp;
	}
	public override int DecodeByte(byte value, byte[] destination, int offset)
	{
		byte index = this.currentByte;
		this.currentByte = (byte)(index + 1);
		this.pixel[index] = value;
		if (this.currentByte != 3)
		{
			return 0;
		}
		destination[offset++] = this.pixel[2];
		destination[offset++] = this.pixel[1];
		destination[offset] = this.pixel[0];
		this.currentByte = 0;
		return 3;
	}
}
