/*
 * Mutable holder for header values. Rectangle edges, width, height, stride, depth, offset, extent
 * and origin are unsigned; index, count, size, start, end and step are signed; there are also a
 * mode byte, a format code, a palette and two arrays. Each field has a get/set pair that stores or
 * returns it directly, and nothing is derived or validated.
 */
#pragma warning disable

sealed class MetafileHeader
{
	private byte mode;

	private short[] codes;

	/// <summary>
	/// Width and height are stored apart from left, top, right and bottom, so setting one never
	/// updates the others.
	/// </summary>
	private uint width;

	private uint height;

	private uint left;

	private uint top;

	private uint right;

	private uint bottom;

	private uint stride;

	private uint depth;

	private short format;

	private TileProgressionInfo palette;

	private uint offset;

	private ImageInfo3[] entries;

	private int index;

	private int count;

	/// <summary>
	/// The signed range fields accept any value, including negatives or a start past end, because
	/// no setter checks them.
	/// </summary>
	private int size;

	private int start;

	private int end;

	private int step;

	private uint extent;

	private uint origin;

	public byte GetMode()
	{
		return mode;
	}

	public void SetMode(byte value)
	{
		mode = value;
	}

	public short[] GetCodes()
	{
		return codes;
	}

	/// <summary>
	/// SetCodes keeps the caller's array rather than a copy, so later edits to that array show
	/// through GetCodes.
	/// </summary>
	public void SetCodes(short[] value)
	{
		codes = value;
	}

	public uint GetWidth()
	{
		return width;
	}

	public void SetWidth(uint value)
	{
		width = value;
	}

	public uint GetHeight()
	{
		return height;
	}

	public void SetHeight(uint value)
	{
		height = value;
	}

	public uint GetLeft()
	{
		return left;
	}

	public void SetLeft(uint value)
	{
		left = value;
	}

	public uint GetTop()
	{
		return top;
	}

	public void SetTop(uint value)
	{
		top = value;
	}

	public uint GetRight()
	{
		return right;
	}

	public void SetRight(uint value)
	{
		right = value;
	}

	public uint GetBottom()
	{
		return bottom;
	}

	public void SetBottom(uint value)
	{
		bottom = value;
	}

	public uint GetStride()
	{
		return stride;
	}

	public void SetStride(uint value)
	{
		stride = value;
	}

	public uint GetDepth()
	{
		return depth;
	}

	public void SetDepth(uint value)
	{
		depth = value;
	}

	public uint GetOffset()
	{
		return offset;
	}

	public void SetOffset(uint value)
	{
		offset = value;
	}

	public TileProgressionInfo GetPalette()
	{
		return palette;
	}

	public void SetPalette(TileProgressionInfo value)
	{
		palette = value;
	}

	public short GetFormat()
	{
		return format;
	}

	public void SetFormat(short value)
	{
		format = value;
	}

	public ImageInfo3[] GetEntries()
	{
		return entries;
	}

	/// <summary>
	/// Entries is shared with the caller in the same way as codes, and null is accepted.
	/// </summary>
	public void SetEntries(ImageInfo3[] value)
	{
		entries = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public int GetSize()
	{
		return size;
	}

	public void SetSize(int value)
	{
		size = value;
	}

	public int GetStart()
	{
		return start;
	}

	public void SetStart(int value)
	{
		start = value;
	}

	public int GetEnd()
	{
		return end;
	}

	public void SetEnd(int value)
	{
		end = value;
	}

	public int GetStep()
	{
		return step;
	}

	public void SetStep(int value)
	{
		step = value;
	}

	public uint GetExtent()
	{
		return extent;
	}

	public void SetExtent(uint value)
	{
		extent = value;
	}

	public uint GetOrigin()
	{
		return origin;
	}

	public void SetOrigin(uint value)
	{
		origin = value;
	}
}
