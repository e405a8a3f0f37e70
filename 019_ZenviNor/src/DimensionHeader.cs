/// <summary>
/// Plain mutable record of eleven unsigned integer fields covering size, edge positions, stride,
/// flags, a reserved slot and a checksum, plus a PixelBuffer8&lt;int&gt; table and a 16-bit
/// version. Each field has its own get and set pair that returns or stores the value exactly as
/// given. No setter checks ranges, derives another field or recomputes the checksum, so keeping
/// width, edges, stride and checksum consistent is up to whoever fills the header.
/// </summary>
internal sealed class DimensionHeader
{
	private uint width;

	private uint height;

	private uint depth;

	private uint left;

	private uint top;

	private uint right;

	private uint bottom;

	private uint stride;

	private uint flags;

	private uint reserved;

	private uint checksum;

	private PixelBuffer8<int> table;

	private ushort version;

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

	public uint GetDepth()
	{
		return depth;
	}

	public void SetDepth(uint value)
	{
		depth = value;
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

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public uint GetReserved()
	{
		return reserved;
	}

	public void SetReserved(uint value)
	{
		reserved = value;
	}

	public uint GetChecksum()
	{
		return checksum;
	}

	public void SetChecksum(uint value)
	{
		checksum = value;
	}

	public PixelBuffer8<int> GetTable()
	{
		return table;
	}

	public void SetTable(PixelBuffer8<int> value)
	{
		table = value;
	}

	public ushort GetVersion()
	{
		return version;
	}

	public void SetVersion(ushort value)
	{
		version = value;
	}
}
