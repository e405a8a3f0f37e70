/// <summary>
/// Holds a size, an offset and a maximum value that starts at 65535, with plain getters and
/// setters; no setter here checks the offset or size against the maximum.
/// </summary>
internal sealed class BoundedCounter
{
	private int size;

	private int offset;

	private int maxValue = 65535;

	internal BoundedCounter(int A_0)
	{
		size = A_0;
	}

	public int GetOffset()
	{
		return offset;
	}

	public int GetMaxValue()
	{
		return maxValue;
	}

	internal void SetOffset(int A_0)
	{
		offset = A_0;
	}

	internal void SetMaxValue(int A_0)
	{
		maxValue = A_0;
	}

	public int GetSize()
	{
		return size;
	}

	internal void SetSize(int A_0)
	{
		size = A_0;
	}
}
