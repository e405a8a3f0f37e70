/// <summary>
/// Holds three stream positions, for header, data and end, as plain get/set pairs with no checks,
/// and each starts at zero.
/// </summary>
internal sealed class StreamOffsets
{
	private long headerOffset;

	private long dataOffset;

	private long endOffset;

	public StreamOffsets()
	{
	}

	public long GetHeaderOffset()
	{
		return headerOffset;
	}

	public void SetHeaderOffset(long value)
	{
		headerOffset = value;
	}

	public long GetDataOffset()
	{
		return dataOffset;
	}

	public void SetDataOffset(long value)
	{
		dataOffset = value;
	}

	public long GetEndOffset()
	{
		return endOffset;
	}

	public void SetEndOffset(long value)
	{
		endOffset = value;
	}
}
