/// <summary>
/// Remembers a selected style either as a direct CellFormat7 or as its index in the styles of the
/// workbook reached through the document's grid. An index of -1 means no index is set.
/// </summary>
internal sealed class SelectionState
{
	[Tracked]
	private Document5 document;

	private Context3 context;

	private CellFormat7 selectedItem;

	private int level = 1;

	internal int selectedIndex = -1;

	internal SelectionState(Document5 owner, Context3 state)
	{
		document = owner;
		context = state;
	}

	internal void CopyFrom(SelectionState other, CopyContext copyContext)
	{
		level = other.level;
		context = other.context;
		// An index is only meaningful in its own workbook, so across workbooks it is found again
		// from a resolved copy.
		if (other.selectedIndex != -1 && GetWorkbook() != other.GetWorkbook())
		{
			selectedIndex = GetWorkbook().GetStyles().IndexOf(other.ResolveItem());
		}
		else
		{
			selectedIndex = other.selectedIndex;
		}
	}

	private Workbook3 GetWorkbook()
	{
		return document.GetGrid().GetWorkbook().GetDataWorkbook();
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	public Context3 GetContext()
	{
		return context;
	}

	/// <summary>
	/// Always returns a new copy, taken from the direct item or the indexed style, or a blank one
	/// when neither is set.
	/// </summary>
	public CellFormat7 ResolveItem()
	{
		CellFormat7 item = new CellFormat7(GetWorkbook());
		if (selectedItem != null)
		{
			item.Copy(selectedItem, null);
		}
		else
		{
			if (selectedIndex == -1)
			{
				return item;
			}
			CellFormat7 stored = GetWorkbook().GetStyles()[selectedIndex];
			item.Copy(stored, null);
		}
		return item;
	}

	public void SelectItem(CellFormat7 item)
	{
		selectedItem = item;
		selectedIndex = GetWorkbook().GetStyles().IndexOf(item);
	}

	internal CellFormat7 FindSelectedItem()
	{
		if (selectedItem != null)
		{
			return selectedItem;
		}
		if (selectedIndex == -1)
		{
			return null;
		}
		return GetWorkbook().GetStyles()[selectedIndex];
	}

	internal void SetSelectedItem(CellFormat7 item)
	{
		selectedItem = item;
		selectedIndex = GetWorkbook().GetStyles().IndexOf(item);
	}
}
