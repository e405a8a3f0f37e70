/// <summary>
/// Holds three int values and three long values fixed at construction, together with a long array,
/// and exposes them through getter methods, a Length method and a read-only indexer. Each setter is
/// private and is called only by the constructor, so the scalar values never change afterwards. The
/// array reference is stored as passed, so later writes by the caller show through Length and the
/// indexer.
/// </summary>
internal sealed class BlockIndex
{
	private readonly long[] items;

	private int rows;

	private int columns;

	private int depth;

	private long baseValue;

	private long step;

	private long limit;

	public BlockIndex(int descriptionLength, int uid, int gid, long accessTime, long modificationTime, long fileChangedTime, long[] items)
	{
		SetRows(descriptionLength);
		SetColumns(uid);
		SetDepth(gid);
		SetBaseValue(accessTime);
		SetStep(modificationTime);
		SetLimit(fileChangedTime);
		this.items = items;
	}

	public int Rows()
	{
		return rows;
	}

	private void SetRows(int value)
	{
		rows = value;
	}

	public int Columns()
	{
		return columns;
	}

	private void SetColumns(int value)
	{
		columns = value;
	}

	public int Depth()
	{
		return depth;
	}

	private void SetDepth(int value)
	{
		depth = value;
	}

	public long BaseValue()
	{
		return baseValue;
	}

	private void SetBaseValue(long value)
	{
		baseValue = value;
	}

	public long Step()
	{
		return step;
	}

	private void SetStep(long value)
	{
		step = value;
	}

	public long Limit()
	{
		return limit;
	}

	private void SetLimit(long value)
	{
		limit = value;
	}

	public int Length()
	{
		return items.Length;
	}

	public long this[int index]
	{
		get
		{
			return items[index];
		}
	}
}
