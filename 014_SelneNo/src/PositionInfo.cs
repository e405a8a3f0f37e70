/*
 * Mutable holder for an index, a count and a 64-bit offset, each with a plain getter and setter
 * and no validation.
 */
#pragma warning disable

[TagAttribute]
sealed class PositionInfo
	{
	private int index;

	private int count;

	private long offset;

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

	public long GetOffset()
		{
		return offset;
		}

	public void SetOffset(long value)
		{
		offset = value;
		}
	}
