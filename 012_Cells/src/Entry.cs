/*
 * Mutable holder for a size and a low–high pair that starts at 0 and 255. None of the setters
 * checks ranges or the order of low and high.
 */
#pragma warning disable CS0626

internal sealed class Entry
{
	private int size;

	private int low;

	private int high = 255;

	internal Entry(int size)
	{
		this.size = size;
	}

	public int GetLow()
	{
		return low;
	}

	public int GetHigh()
	{
		return high;
	}

	internal void SetLow(int value)
	{
		low = value;
	}

	internal void SetHigh(int value)
	{
		high = value;
	}

	public int GetSize()
	{
		return size;
	}

	internal void SetSize(int value)
	{
		size = value;
	}
}
