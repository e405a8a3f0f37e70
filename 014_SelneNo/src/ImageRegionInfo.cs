/*
 * Stores a layer's position, pixel size, channel depth flags, a BlendMode value and an optional
 * index array as plain mutable fields. There is one getter and one setter per field, and none of
 * them check their input.
 */
using SelneNo;

[Label]
internal sealed class ImageRegionInfo
{
	private int startX;

	private int startY;

	private int bitsPerSample;

	private int samplesPerPixel;

	private int width;

	private int height;

	private byte bitDepth;

	private BlendMode colorTable;

	/// <summary>
	/// Stays null until SetIndices is called, because neither constructor sets it.
	/// </summary>
	private int[] indices;

	public ImageRegionInfo()
	{
	}

	/// <summary>
	/// Copies four edge values, the depth flags and the compression method from the layer. Width
	/// and height come from bounds rather than from the layer.
	/// </summary>
	public ImageRegionInfo(PsdLayer source, Rectangle bounds)
	{
		startX = source.GetLeft();
		bitsPerSample = source.GetTop();
		samplesPerPixel = source.GetBottom();
		startY = source.GetRight();
		width = bounds.Width;
		height = bounds.Height;
		bitDepth = source.GetChannelDepthFlags();
		colorTable = source.GetCompressionMethod();
	}

	public int GetStartX()
	{
		return startX;
	}

	public void SetStartX(int value)
	{
		startX = value;
	}

	public int GetStartY()
	{
		return startY;
	}

	public void SetStartY(int value)
	{
		startY = value;
	}

	public int GetBitsPerSample()
	{
		return bitsPerSample;
	}

	public void SetBitsPerSample(int value)
	{
		bitsPerSample = value;
	}

	public int GetSamplesPerPixel()
	{
		return samplesPerPixel;
	}

	public void SetSamplesPerPixel(int value)
	{
		samplesPerPixel = value;
	}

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

	public byte GetBitDepth()
	{
		return bitDepth;
	}

	public void SetBitDepth(byte value)
	{
		bitDepth = value;
	}

	public BlendMode GetColorTable()
	{
		return colorTable;
	}

	public void SetColorTable(BlendMode value)
	{
		colorTable = value;
	}

	public int[] GetIndices()
	{
		return indices;
	}

	public void SetIndices(int[] value)
	{
		indices = value;
	}
}
