/// <summary>
/// Tracks a position as a page number plus an offset within that page. Advance increments the page
/// and reloads the offset from the sorted map, keyed by the new page number.
/// </summary>
internal sealed class PageCursor
{
	private SortedValueList offsetMap;

	private int pageNumber;

	private int offset;

	public PageCursor(SortedValueList offsetMap, int pageNumber, int offset)
	{
		SetOffsetMap(offsetMap);
		SetPageNumber(pageNumber);
		SetOffset(offset);
	}

	public int GetOffset()
	{
		return offset;
	}

	public void SetOffset(int value)
	{
		offset = value;
	}

	public int GetPageNumber()
	{
		return pageNumber;
	}

	public void SetPageNumber(int value)
	{
		pageNumber = value;
	}

	public SortedValueList GetOffsetMap()
	{
		return offsetMap;
	}

	public void SetOffsetMap(SortedValueList value)
	{
		offsetMap = value;
	}

	public void Advance()
	{
		int num = GetPageNumber();
		SetPageNumber(num + 1);
		// The lookup uses the page number after the increment, so moving from page 3 to page 4
		// takes the offset stored for page 4.
		SetOffset(GetOffsetMap().GetValue(GetPageNumber()));
	}
}
