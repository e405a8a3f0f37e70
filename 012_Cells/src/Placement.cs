/// <summary>
/// Holds an index, a count and a cell format. The constructor starts both numbers at zero and keeps
/// nothing from the workbook argument. GetSource returns the format's font, or null when no format
/// is set.
/// </summary>
internal sealed class Placement
{
	private int index;

	private int count;

	private CellFormat7 source;

	public Placement(Workbook3 workbook)
	{
		index = 0;
		count = 0;
	}

	public FontSpec GetSource()
	{
		if (source == null)
		{
			return null;
		}
		return source.GetFont();
	}

	public void SetSource(CellFormat7 value)
	{
		source = value;
	}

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
}
