/// <summary>
/// Plain holder of bitmap header values (width, height, bits per pixel, planes, compression and
/// scanline alignment), each read and set through paired methods with no derived values.
/// </summary>
internal sealed class BitmapHeader : ValueHolder9
{
	private int width;

	private int height;

	private ushort bitsPerPixel;

	private ushort planes;

	private ushort compression;

	private ushort scanlineAlign;

	public int Width()
	{
		return width;
	}

	/// <summary>
	/// Stores any value as given, zero or negative included, with no check against the other
	/// fields.
	/// </summary>
	public void SetWidth(int value)
	{
		width = value;
	}

	public int Height()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}

	public ushort BitsPerPixel()
	{
		return bitsPerPixel;
	}

	public void SetBitsPerPixel(ushort value)
	{
		bitsPerPixel = value;
	}

	public ushort Planes()
	{
		return planes;
	}

	public void SetPlanes(ushort value)
	{
		planes = value;
	}

	public ushort Compression()
	{
		return compression;
	}

	public void SetCompression(ushort value)
	{
		compression = value;
	}

	public ushort ScanlineAlign()
	{
		return scanlineAlign;
	}

	public void SetScanlineAlign(ushort value)
	{
		scanlineAlign = value;
	}
}
