/// <summary>
/// Abstract table of rowCount rows whose cells subclasses supply through ValueAt, read one row at a
/// time through a cursor that starts before the first row. HasValue advances the cursor and reports
/// whether it is still inside, so it must be called before the indexer or GetValue; Clear rewinds
/// it. GetValue matches column names case-insensitively and checks column 0 first. Generated names
/// end in the 1-based column number.
/// </summary>
internal abstract class Combinations : IArgumentSource
{
	private readonly string[] names;
	private readonly int rowCount;
	private int currentRow = -1;
	internal Combinations(int rowCount, string[] names)
	{
		this.names = names;
		this.rowCount = rowCount;
	}
	internal Combinations(int rowCount, int columnCount)
	{
		this.rowCount = rowCount;
		names = new string[columnCount];
		for (; columnCount > 0; columnCount--)
		{
			names[columnCount - 1] = StringPool.Lookup(-187744597) + columnCount.ToString();
		}
	}
	public string[] GetNames()
	{
		return names;
	}
	public void Clear()
	{
		currentRow = -1;
	}
	public bool HasValue()
	{
		currentRow++;
		return currentRow < rowCount;
	}
	public int GetCount()
	{
		return names.Length * rowCount;
	}
	public object this[int column]
	{
		get
		{
			return ValueAt(currentRow, column);
		}
	}
	public object GetValue(string name)
	{
		if (StringHelpers.EqualsIgnoreCase(names[0], name))
		{
			return ValueAt(currentRow, 0);
		}
		if (names.Length == 1)
		{
			return null;
		}
		for (int column = names.Length - 1; column > 0; column--)
		{
			if (StringHelpers.EqualsIgnoreCase(names[column], name))
			{
				return ValueAt(currentRow, column);
			}
		}
		return null;
	}
	internal abstract object ValueAt(int row, int column);
}
