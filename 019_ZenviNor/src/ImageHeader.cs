/// <summary>
/// Holds integer image header values and a pixel byte array behind plain get and set method pairs,
/// with no validation in any setter. Nothing ties the fields together: setting width or bit depth
/// does not recompute stride or resize the pixel array, so callers must keep those values
/// consistent with each other themselves.
/// </summary>
internal sealed class ImageHeader : SectionState
{
	private int width;

	private int height;

	private int stride;

	private int bitDepth;

	private int channels;

	private int flags;

	private int compression;

	private int paletteSize;

	private int offset;

	private byte[] pixelData;

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}

	public int GetStride()
	{
		return stride;
	}

	public void SetStride(int value)
	{
		stride = value;
	}

	public int GetBitDepth()
	{
		return bitDepth;
	}

	public void SetBitDepth(int value)
	{
		bitDepth = value;
	}

	public int GetChannels()
	{
		return channels;
	}

	public void SetChannels(int value)
	{
		channels = value;
	}

	public int GetFlags()
	{
		return flags;
	}

	public void SetFlags(int value)
	{
		flags = value;
	}

	public int GetCompression()
	{
		return compression;
	}

	public void SetCompression(int value)
	{
		compression = value;
	}

	public int GetPaletteSize()
	{
		return paletteSize;
	}

	public void SetPaletteSize(int value)
	{
		paletteSize = value;
	}

	public int GetOffset()
	{
		return offset;
	}

	public void SetOffset(int value)
	{
		offset = value;
	}

	public byte[] GetPixelData()
	{
		return pixelData;
	}

	/// <summary>
	/// Keeps the caller's array itself, not a copy, so later writes to that array show through
	/// GetPixelData.
	/// </summary>
	public void SetPixelData(byte[] value)
	{
		pixelData = value;
	}
}
