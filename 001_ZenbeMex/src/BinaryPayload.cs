/// <summary>
/// Holds the pixel bytes, mask bytes and bit depth given to the constructor, and each getter
/// returns the same array reference it was given.
/// </summary>
internal class BinaryPayload : ICipherParameters2
{
	private byte[] pixels;

	private byte[] mask;

	private int bitDepth;

	public BinaryPayload(byte[] pixels, byte[] mask, int bitDepth)
	{
		this.pixels = pixels;
		this.mask = mask;
		this.bitDepth = bitDepth;
	}

	public byte[] GetPixels()
	{
		return pixels;
	}

	public byte[] GetMask()
	{
		return mask;
	}

	public int GetBitDepth()
	{
		return bitDepth;
	}
}
