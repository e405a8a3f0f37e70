/*
 * An entry in a PivotItemCollection with a tree level, a bit set of states, a cached name and an
 * index into the owner field's definitions. Moves reorder it inside Host through MoveItemUp and
 * MoveItemDown, with target positions clamped to the collection. When a level is active, the row
 * data of the layout limits a move to items sharing this item's parent. Value and key getters look
 * up the definition at ItemIndex, preferring the field's grouping entries over its points.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class NavigationItem
{
	[Tracked]
	internal PivotItemCollection Host;

	internal ushort TreeLevel;

	/// <summary>
	/// Bits used: 1 open, 2 selected, 8 checked, 16 locked or disabled; all edits go through
	/// SetFlag.
	/// </summary>
	internal ushort StateFlags;

	internal string CachedName;

	[Tracked]
	internal ColumnInfo5 Source;

	/// <summary>
	/// Stays -1 when no definition backs the item; then GetValue and GetItemDefinition return null
	/// and GetKey falls back to a name.
	/// </summary>
	internal int ItemIndex;

	internal bool IsExpandable;

	internal bool IsMarked;

	internal bool IsPinned;

	internal object Tag;

	internal bool IsDirty;

	/// <summary>
	/// Set by FindMatch on its first hit and returned by later calls, so a change in the formula
	/// list is not seen afterwards.
	/// </summary>
	private CellFormula cachedFormula;

	internal NavigationItem(PivotItemCollection grid)
	{
		Host = grid;
		TreeLevel = 0;
		ItemIndex = -1;
	}

	internal void CopyFrom(NavigationItem raReferredArea, CopyContext context)
	{
		TreeLevel = raReferredArea.TreeLevel;
		StateFlags = raReferredArea.StateFlags;
		CachedName = raReferredArea.CachedName;
		// Source is resolved again in this item's own sheet by the source's index, so the copy
		// refers to the matching field there; out of range, the current Source is kept.
		if (raReferredArea.Source != null)
		{
			SheetGraphic ws = Host.behr.brub;
			int sheetIndex = raReferredArea.Source.bruj;
			if (sheetIndex >= 0 && sheetIndex <= ws.DataFields().cbmm())
			{
				Source = ws.DataFields()[sheetIndex];
			}
		}
		ItemIndex = raReferredArea.ItemIndex;
		IsExpandable = raReferredArea.IsExpandable;
		IsMarked = raReferredArea.IsMarked;
		IsPinned = raReferredArea.IsPinned;
		Tag = raReferredArea.Tag;
		IsDirty = raReferredArea.IsDirty;
	}

	public bool IsOpen()
	{
		return HasFlag(1);
	}

	public void SetOpen(bool set)
	{
		SetFlag(set, 1);
	}

	/// <param name="index">The specified index.</param>
	public void MoveTo(int index)
	{
		// Position 2, index 10, five items: index clamps to 4 and MoveRelative(2) is called.
		int position = GetPosition();
		if (index < 0)
		{
			index = 0;
		}
		if (index >= Host.GetCount())
		{
			index = Host.GetCount() - 1;
		}
		MoveRelative(index - position);
	}

	/// <summary>
	/// Here dim is an absolute slot among the siblings that share this item's parent, not an
	/// offset.
	/// </summary>
	public void MoveToSibling(int dim)
	{
		List<DataRow2> list = null;
		int position = GetPosition();
		int level = Host.behr.brvq();
		if (level == 0)
		{
			MoveRelative(dim);
			return;
		}
		LayoutMode layout = Host.behr.bruc;
		if (layout == LayoutMode.amnw)
		{
			list = Host.behr.brua.brtq.cbmi.amlc;
		}
		if (layout == LayoutMode.amnx)
		{
			list = Host.behr.brua.brtq.cbmi.amld;
		}
		if (list == null || list.Count == 0 || list[0].avfk() < level + 1)
		{
			return;
		}
		int parent = -1;
		// In each row's avfe, column 4 + level holds the item position at this level and the
		// column before it holds its parent.
		int parentColumn = 4 + level - 1;
		ArrayList parents = new ArrayList();
		int count = list.Count;
		int[] row = null;
		for (int i = 0; i < count; i++)
		{
			row = list[i].avfe;
			if (row[4 + level] == position)
			{
				parent = row[parentColumn];
				parents.Add(parent);
			}
			else
			{
				parents.Add(row[parentColumn]);
			}
		}
		if (parent == -1)
		{
			return;
		}
		// One entry is added per row, so a count of 1 means a single row and the plain move is
		// used.
		if (parents.Count == 1)
		{
			MoveRelative(dim);
			return;
		}
		ArrayList siblings = new ArrayList();
		for (int j = 0; j < count; j++)
		{
			row = list[j].avfe;
			if (row[parentColumn] == parent)
			{
				siblings.Add(row[4 + level]);
			}
		}
		if (dim < 0)
		{
			dim = 0;
		}
		if (dim >= siblings.Count)
		{
			dim = siblings.Count - 1;
		}
		int target = (int)siblings[dim];
		// The direction decides which of the two host calls performs the move.
		if (target - position > 0)
		{
			Host.MoveItemDown(position, target);
		}
		else
		{
			Host.MoveItemUp(position, target);
		}
	}

	/// <param name="dim">The column</param>
	/// <param name="extend"></param>
	public void Navigate(int dim, bool extend)
	{
		if (extend)
		{
			MoveByOffset(dim);
		}
		else
		{
			MoveRelative(dim);
		}
	}

	/// <summary>
	/// Like MoveToSibling, but dim is an offset from this item's own slot among its siblings.
	/// </summary>
	internal void MoveByOffset(int dim)
	{
		List<DataRow2> list = null;
		int level = Host.behr.brvq();
		if (level == 0)
		{
			MoveRelative(dim);
			return;
		}
		LayoutMode layout = Host.behr.bruc;
		if (layout == LayoutMode.amnw)
		{
			list = Host.behr.brua.brtq.cbmi.amlc;
		}
		if (layout == LayoutMode.amnx)
		{
			list = Host.behr.brua.brtq.cbmi.amld;
		}
		if (list == null || list.Count == 0 || list[0].avfk() < level + 1)
		{
			return;
		}
		int position = GetPosition();
		int parent = -1;
		int parentColumn = 4 + level - 1;
		ArrayList parents = new ArrayList();
		int count = list.Count;
		int[] row = null;
		for (int i = 0; i < count; i++)
		{
			row = list[i].avfe;
			if (row[4 + level] == position)
			{
				parent = row[parentColumn];
				parents.Add(parent);
			}
			else
			{
				parents.Add(row[parentColumn]);
			}
		}
		if (parent == -1)
		{
			return;
		}
		if (parents.Count == 1)
		{
			MoveRelative(dim);
			return;
		}
		ArrayList siblings = new ArrayList();
		int current = 0;
		for (int j = 0; j < count; j++)
		{
			row = list[j].avfe;
			if (row[parentColumn] == parent)
			{
				if (position == row[4 + level])
				{
					// Remembers the slot this item takes in the sibling list.
					current = siblings.Count;
				}
				siblings.Add(row[4 + level]);
			}
		}
		int target;
		if (dim > 0)
		{
			// Siblings at positions 3, 7 and 9 with this item at 7 give slot 1; dim 5 gives 6,
			// clamped to 2, so MoveItemDown(7, 9).
			target = current + dim;
			if (target < 0)
			{
				target = 0;
			}
			if (target >= siblings.Count)
			{
				target = siblings.Count - 1;
			}
			Host.MoveItemDown(position, (int)siblings[target]);
		}
		else
		{
			target = current + dim;
			if (target >= siblings.Count)
			{
				target = siblings.Count - 1;
			}
			if (target < 0)
			{
				target = 0;
			}
			Host.MoveItemUp(position, (int)siblings[target]);
		}
	}

	internal void MoveRelative(int dim)
	{
		if (dim > 0)
		{
			int from = GetPosition();
			int to = GetPosition() + dim;
			if (to < 0)
			{
				to = 0;
			}
			if (to >= Host.GetCount())
			{
				to = Host.GetCount() - 1;
			}
			Host.MoveItemDown(from, to);
		}
		else
		{
			int from = GetPosition();
			// Position 1 with dim -4 gives -3, clamped to 0, so MoveItemUp(1, 0).
			int to = from + dim;
			if (to >= Host.GetCount())
			{
				to = Host.GetCount() - 1;
			}
			if (to < 0)
			{
				to = 0;
			}
			Host.MoveItemUp(from, to);
		}
	}

	public bool IsSelected()
	{
		return HasFlag(2);
	}

	/// <param name="set">True to set.</param>
	public void SetSelected(bool set)
	{
		SetFlag(set, 2);
	}

	internal bool IsChecked()
	{
		return HasFlag(8);
	}

	internal void SetChecked(bool set)
	{
		SetFlag(set, 8);
	}

	internal CellFormula FindMatch()
	{
		// Only checked items have a match; the cache is used only after the formula list is known
		// to be non-empty.
		if (!IsChecked())
		{
			return null;
		}
		ColumnInfo5 column = Host.behr;
		SheetGraphic sheet = column.brub;
		int sheetIndex = column.bruj;
		FilterList formulas = sheet.Source.afdb;
		if (formulas == null || formulas.Count == 0)
		{
			return null;
		}
		if (cachedFormula != null)
		{
			return cachedFormula;
		}
		int count = formulas.Count;
		for (int i = 0; i < count; i++)
		{
			CellFormula baseContext = formulas[i];
			// A match must be on this column's sheet index and filter on exactly one list that
			// holds only this item's index.
			if (baseContext.GetSheetIndex() == sheetIndex && baseContext.adms != null && baseContext.adms.bxcb.Count == 1)
			{
				ArrayList items = baseContext.adms.bxcb[0].ktq;
				if (items.Count == 1 && (int)items[0] == ItemIndex)
				{
					cachedFormula = baseContext;
					return cachedFormula;
				}
			}
		}
		return null;
	}

	public bool IsLocked()
	{
		// Locked and disabled share bit 16.
		return IsDisabled();
	}

	internal bool IsDisabled()
	{
		return HasFlag(16);
	}

	/// <param name="set"></param>
	internal void SetLocked(bool set)
	{
		SetFlag(set, 16);
	}

	/// <param name="mask"></param>
	internal bool HasFlag(int mask)
	{
		return (StateFlags & mask) != 0;
	}

	/// <param name="set">True to set.</param>
	/// <param name="mask"></param>
	internal void SetFlag(bool set, int mask)
	{
		// The bit is cleared first so the call works both ways; flags 11 with SetFlag(false, 2)
		// become 9.
		StateFlags &= (ushort)~mask;
		if (set)
		{
			StateFlags |= (ushort)mask;
		}
	}

	internal PivotField GetOwnerTree()
	{
		return Host.behr.brtx;
	}

	public string GetText()
	{
		object obj = GetValue();
		if (obj == null)
		{
			return string.Empty;
		}
		return obj.ToString();
	}

	/// <summary>
	/// Ints and doubles are widened, dates are converted by DateConverter3, and any other type
	/// gives 0.
	/// </summary>
	public double GetNumber()
	{
		object obj = GetValue();
		if (obj == null)
		{
			return 0.0;
		}
		if (obj is double)
		{
			return (double)obj;
		}
		if (obj is int)
		{
			return (int)obj;
		}
		if (obj is DateTime)
		{
			return DateConverter3.bbyy((DateTime)obj, false);
		}
		return 0.0;
	}

	public DateTime GetDate()
	{
		object obj = GetValue();
		if (obj == null)
		{
			return DateTime.MinValue;
		}
		if (obj is DateTime)
		{
			return (DateTime)obj;
		}
		if (obj is double)
		{
			return DateConverter3.bbyy((double)obj, false);
		}
		if (obj is int)
		{
			return DateConverter3.bbyy((double)(int)obj, false);
		}
		return DateTime.MinValue;
	}

	internal ColumnDef GetItemDefinition()
	{
		if (ItemIndex < 0)
		{
			return null;
		}
		// A grouping entry at ItemIndex wins over the point at the same index.
		if (GetOwnerTree() != null && GetOwnerTree().Grouping != null && GetOwnerTree().Grouping.oze != null && ItemIndex < GetOwnerTree().Grouping.oze.Count && GetOwnerTree().Grouping.oze[ItemIndex] != null)
		{
			return GetOwnerTree().Grouping.oze[ItemIndex];
		}
		if (GetOwnerTree() != null && GetOwnerTree().Points != null && ItemIndex < GetOwnerTree().Points.Count && GetOwnerTree().Points[ItemIndex] != null)
		{
			return GetOwnerTree().Points[ItemIndex];
		}
		return null;
	}

	public object GetValue()
	{
		if (ItemIndex < 0)
		{
			return null;
		}
		if (GetOwnerTree() != null && GetOwnerTree().Grouping != null && GetOwnerTree().Grouping.oze != null && ItemIndex < GetOwnerTree().Grouping.oze.Count && GetOwnerTree().Grouping.oze[ItemIndex] != null)
		{
			return GetOwnerTree().Grouping.oze[ItemIndex].syj();
		}
		if (GetOwnerTree() != null && GetOwnerTree().Points != null && ItemIndex < GetOwnerTree().Points.Count && GetOwnerTree().Points[ItemIndex] != null)
		{
			return GetOwnerTree().Points[ItemIndex].syj();
		}
		return null;
	}

	/// <summary>
	/// Only the no-index path stores CachedName; names found through an index are looked up again
	/// on each call.
	/// </summary>
	public string GetKey()
	{
		if (CachedName == null)
		{
			if (GetItemIndex() == -1)
			{
				CachedName = Host.behr.brtq.cbmi.amqi();
				if (CachedName == null)
				{
					// Without a stored name, a name from the workbook is returned and nothing is
					// cached.
					return Host.behr.brub.GetWorkbook().apni().bsns().ypb();
				}
				return CachedName;
			}
			// Only items with a backing index reach the lookups below.
			if (GetOwnerTree().HasGroupingOption())
			{
				if (GetOwnerTree().Grouping.oze[GetItemIndex()] == null)
				{
					return null;
				}
				return GetOwnerTree().Grouping.oze[ItemIndex].sym();
			}
			if (GetOwnerTree().Points == null || GetOwnerTree().Points[GetItemIndex()] == null || GetOwnerTree().Points[GetItemIndex()].syk() == ValueKind6.zbzu)
			{
				return null;
			}
			return GetOwnerTree().Points[GetItemIndex()].sym();
		}
		return CachedName;
	}

	public int GetItemIndex()
	{
		return ItemIndex;
	}

	/// <param name="index">The index.</param>
	public void SetItemIndex(int index)
	{
		ItemIndex = index;
	}

	internal int GetPosition()
	{
		// Computed on each call, so it reflects moves already made by Host.
		return Host.IndexOf(this);
	}
}
