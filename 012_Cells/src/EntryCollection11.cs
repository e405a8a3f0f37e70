using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Collection of Selections.
/// </summary>
internal sealed class EntryCollection11 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal SheetGraphic _grid;
	internal EntryCollection11(SheetGraphic grid)
	{
		this._grid = grid;
	}

	/// <summary>
	/// Gets the selection at the specified index.
	/// </summary>
	[IndexerName("Element"), DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IHeaderSource this[int pos] {
		get {
			return (IHeaderSource)InnerList[pos];
		}
	}

	/// <summary>
	/// Creates a new instance and returns its index.
	/// </summary>
	public int CreateEntry()
	{
		// Each entry is created with this collection as its owner.
		IHeaderSource hi = new IHeaderSource(this);
		InnerList.Add(hi);
		return InnerList.Count - 1;
	}

	public IHeaderSource AddEntry(LayoutMode layout, int viewX, BranchFlag flag, ApplyMode applyMode, bool createdByCode, bool disallowRangeChange, CellFormat7 activeRow)
	{
		IHeaderSource hi = new IHeaderSource(this);
		InnerList.Add(hi);
		// The area is initialized before the flag is set, since the flag goes on its first item.
		hi.Area.Initialize(layout, viewX, applyMode, createdByCode, disallowRangeChange);

		CellValue4 switcher = hi.Area.Items[0];
		if (flag != BranchFlag.None)
		{
			switcher.SetFlag(flag, true);
		}
		// The style is registered in the sheet list's style collection and the entry keeps the
		// value that registration returns.
		hi.Style = _grid.GetSheetList().GetStyles().Register(activeRow);

		return hi;
	}

	/// <summary>
	/// Adds  a new selection already created to the list.
	/// </summary>
	internal void Append(IHeaderSource selectRange)
	{
		InnerList.Add(selectRange);
	}

	/// <summary>
	/// Removes the selection specified.
	/// </summary>
	internal void RemoveItem(IHeaderSource selectRange)
	{
		InnerList.Remove(selectRange);
	}

	internal void CopyFrom(EntryCollection11 selRanges, CopyContext context)
	{
		// Existing entries are dropped first, so the result holds only the copied ones.
		this.InnerList.Clear();
		for (int i = 0; i < selRanges.Count; i++)
		{
			IHeaderSource newValue = new IHeaderSource(this);
			// Style and area are copied through the context rather than shared with the source
			// entries.
			newValue.Style = context.CloneStyle(selRanges[i].Style);
			newValue.Area.Initialize(selRanges[i].Area, context);
			InnerList.Add(newValue);
		}
	}
}
