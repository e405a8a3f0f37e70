/// <summary>
/// Mutable holder for an index, a capacity and a maximum, with public getters and internal setters;
/// the maximum starts at 65535, the index at zero and the capacity at the constructor value.
/// </summary>
internal sealed class IndexCursor
{
	private int capacity;

	private int index;

	private int maximum = 65535;

	internal IndexCursor(int capacity)
	{
		this.capacity = capacity;
	}

	public int GetIndex()
	{
		return index;
	}

	public int GetMaximum()
	{
		return maximum;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	internal void SetMaximum(int value)
	{
		maximum = value;
	}

	public int GetCapacity()
	{
		return capacity;
	}

	internal void SetCapacity(int value)
	{
		capacity = value;
	}
}
