/*
 * Holds text-box formatting for a chart item together with a diagonal-direction state, a lock
 * flag, a row and column range, a list of items and a lazily created cell cache. Setting the state
 * to None marks the view dirty if it was Both, Down or Up, and flags the chart as changed. Any
 * other value turns on automatic fill, border and text. CopyFrom duplicates all of this from
 * another view. It resets the state and formatting when the source kind is External, differs from
 * the target kind, and the source is not locked.
 */
using System.Collections;

internal sealed class WorkbookView : ShapeTextFormat
{
	private CellCollection2 cellCache;

	private int firstRow;

	private int lastRow;

	private int firstColumn;

	private int lastColumn;

	private bool isDirty;

	private bool locked;

	internal bool IsLockedSpecified;

	internal RenderMode2 RenderMode = RenderMode2.Default;

	private DiagonalDirection state = DiagonalDirection.Down;

	internal ArrayList Items = new ArrayList();

	internal WorkbookView(ChartItem item)
		: base(item)
	{
		if (item.GetParent() != null)
		{
			BaseFormat = item.GetParent().GetDefaultFormat();
		}
		SetChartKind(ChartKind.TextBox);
	}

	public DiagonalDirection GetState()
	{
		return state;
	}

	public void SetState(DiagonalDirection value)
	{
		if (value == DiagonalDirection.None)
		{
			// Setting None when the state is already None still flags the chart as changed but
			// does not mark it dirty.
			if (state == DiagonalDirection.Both || state == DiagonalDirection.Down || state == DiagonalDirection.Up)
			{
				isDirty = true;
			}
			GetChartItem().GetChart().SetIsChanged(true);
		}
		else
		{
			SetAutoFill(true);
			SetAutoBorder(true);
			SetAutoText(true);
		}
		state = value;
	}

	/// <summary>
	/// Assigns the state without marking dirty, flagging the chart or setting the automatic flags.
	/// </summary>
	internal void ApplyState(DiagonalDirection value)
	{
		state = value;
	}

	public CellCollection2 GetCellCache()
	{
		if (cellCache == null)
		{
			cellCache = new CellCollection2(GetChartItem());
		}
		return cellCache;
	}

	public string[] ToStringArray()
	{
		string[] array = new string[Items.Count];
		for (int i = 0; i < Items.Count; i++)
		{
			array[i] = Items[i].ToString();
		}
		return array;
	}

	public ArrayList GetItems()
	{
		return Items;
	}

	internal int GetFirstRow()
	{
		return firstRow;
	}

	internal void SetFirstRow(int value)
	{
		firstRow = value;
	}

	internal int GetLastRow()
	{
		return lastRow;
	}

	internal void SetLastRow(int value)
	{
		lastRow = value;
	}

	internal int GetFirstColumn()
	{
		return firstColumn;
	}

	internal void SetFirstColumn(int value)
	{
		firstColumn = value;
	}

	internal int GetLastColumn()
	{
		return lastColumn;
	}

	internal void SetLastColumn(int value)
	{
		lastColumn = value;
	}

	/// <summary>
	/// Unlike GetCellCache, this returns null when no cache has been created yet.
	/// </summary>
	internal CellCollection2 GetCachedCells()
	{
		return cellCache;
	}

	internal bool GetIsDirty()
	{
		return isDirty;
	}

	internal void SetIsDirty(bool value)
	{
		isDirty = value;
	}

	internal void ClearCellCache()
	{
		cellCache = null;
	}

	internal void CopyFrom(WorkbookView source, CopyContext context)
	{
		base.CopyFrom(source, context);
		state = source.state;
		if (context.GetSourceKind() != context.GetTargetKind() && !source.locked && context.GetSourceKind() == ChangeKind.External)
		{
			state = DiagonalDirection.None;
			HasFill = false;
			HasBorder = false;
			HasText = false;
		}
		isDirty = source.isDirty;
		// An absent or empty source cache is not copied, and this view's current cache is left as
		// it was.
		if (source.cellCache != null && source.cellCache.Count > 0)
		{
			cellCache = new CellCollection2(GetChartItem());
			cellCache.CopyFrom(source.cellCache);
		}
		locked = source.locked;
		IsLockedSpecified = source.IsLockedSpecified;
		firstRow = source.firstRow;
		lastRow = source.lastRow;
		firstColumn = source.firstColumn;
		lastColumn = source.lastColumn;
	}

	public bool IsLocked()
	{
		return locked;
	}

	/// <summary>
	/// IsLockedSpecified records an explicit setting and stays true even when the value is false.
	/// </summary>
	public void SetLocked(bool value)
	{
		locked = value;
		IsLockedSpecified = true;
	}
}
