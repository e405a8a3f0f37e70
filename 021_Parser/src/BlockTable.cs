/*
 * Holds a flat array of long values together with row, column and depth counts and a minimum,
 * maximum and step. All of these are fixed at construction through private setters. Callers can
 * read the counts and limits and index the values, but nothing here maps a row and column to a
 * position.
 */
using ZenbeMex;

internal sealed class BlockTable
{
	private readonly long[] values;

	private int rows;

	private int columns;

	private int depth;

	private long minimum;

	private long maximum;

	private long step;

	public BlockTable(int rowCount, int columnCount, int depthCount, long minimumValue, long maximumValue, long stepValue, long[] entries)
	{
		SetRows(rowCount);
		SetColumns(columnCount);
		SetDepth(depthCount);
		SetMinimum(minimumValue);
		SetMaximum(maximumValue);
		SetStep(stepValue);
		// The array is kept as passed, not copied, so later changes by the caller show through the
		// indexer.
		values = entries;
	}

	public int GetRows()
	{
		 return rows;
	}

	private void SetRows(int value)
	{
		rows = value;
	}

	public int GetColumns()
	{
		 return columns;
	}

	private void SetColumns(int value)
	{
		columns = value;
	}

	public int GetDepth()
	{
		 return depth;
	}

	private void SetDepth(int value)
	{
		depth = value;
	}

	public long GetMinimum()
	{
		 return minimum;
	}

	private void SetMinimum(long value)
	{
		minimum = value;
	}

	public long GetMaximum()
	{
		 return maximum;
	}

	private void SetMaximum(long value)
	{
		maximum = value;
	}

	public long GetStep()
	{
		 return step;
	}

	private void SetStep(long value)
	{
		step = value;
	}

	/// <summary>
	/// Reports the stored array's length, not a product of the dimension counts.
	/// </summary>
	public int GetLength()
	{
		 return values.Length;
	}

	public long this[int index]
	{
		// Read-only access; an index outside the array throws IndexOutOfRangeException.
		get 	{ return values[index]; }
	}
}
