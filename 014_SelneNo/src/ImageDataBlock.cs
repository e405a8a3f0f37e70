/// <summary>
/// Mutable holder for one image data block: a source table, a byte buffer, a count, a one-byte mode
/// and a segment array, reached only through unchecked Get/Set pairs. Nothing ties the count to the
/// buffer or segment lengths, and the setters keep the given array references.
/// </summary>
internal sealed class ImageDataBlock
{
	private BlockTable source;

	private byte[] bytes;

	private int count;

	private byte mode;

	private DataBlock3[] segments;

	public BlockTable GetSource()
	{
		return this.source;
	}

	public void SetSource(BlockTable value)
	{
		this.source = value;
	}

	public byte[] GetBytes()
	{
		return this.bytes;
	}

	public void SetBytes(byte[] value)
	{
		this.bytes = value;
	}

	public int GetCount()
	{
		return this.count;
	}

	public void SetCount(int value)
	{
		this.count = value;
	}

	public byte GetMode()
	{
		return this.mode;
	}

	public void SetMode(byte value)
	{
		this.mode = value;
	}

	public DataBlock3[] GetSegments()
	{
		return this.segments;
	}

	public void SetSegments(DataBlock3[] value)
	{
		this.segments = value;
	}
}
