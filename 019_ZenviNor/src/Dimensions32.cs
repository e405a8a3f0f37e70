/// <summary>
/// Holds a column count, a row count and a depth as integers. Only the constructor sets them,
/// through private setters, and internal getters read them back; no value is checked.
/// </summary>
internal sealed class Dimensions32
{
	private int columnCount;

	private int rowCount;

	private int depth;

	internal Dimensions32(int columnCount, int rowCount, int depth)
	{
		SetColumnCount(columnCount);
		SetRowCount(rowCount);
		SetDepth(depth);
	}

	internal int GetColumnCount()
	{
		return columnCount;
	}

	private void SetColumnCount(int value)
	{
		columnCount = value;
	}

	internal int GetRowCount()
	{
		return rowCount;
	}

	private void SetRowCount(int value)
	{
		rowCount = value;
	}

	internal int GetDepth()
	{
		return depth;
	}

	private void SetDepth(int value)
	{
		depth = value;
	}
}
