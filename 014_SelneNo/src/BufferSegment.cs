/// <summary>
/// Holds an items array, a ready flag and a start and end offset. Each is reached only through a
/// plain getter and setter that does no checking.
/// </summary>
internal sealed class BufferSegment<T0>
{
	private T0[] items;

	private bool isReady;

	private long startOffset;

	private long endOffset;

	public T0[] GetItems()
	{
		return items;
	}

	public void SetItems(T0[] value)
	{
		items = value;
	}

	public bool GetIsReady()
	{
		return isReady;
	}

	public void SetIsReady(bool value)
	{
		isReady = value;
	}

	public long GetStartOffset()
	{
		return startOffset;
	}

	public void SetStartOffset(long value)
	{
		startOffset = value;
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
