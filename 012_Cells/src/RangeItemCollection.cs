/*
 * Keeps a worksheet's list of SheetGraphic items, each covering rows Left to Right and columns Top
 * to Bottom, and each tied to a workbook name entry through its Source. Items are built from
 * registered names, add-in symbols, existing items or copies of another collection. As rows and
 * columns are inserted, deleted, shifted or copied, the items are kept in step with the sheet.
 * Items that fall out of range are removed, and their name entries can be dropped from the
 * workbook's name list. Lookups find an item by cell position or by a case-insensitive name, and
 * they tell whether a cell shows a total label or a field name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

internal sealed class RangeItemCollection : CollectionBase, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Worksheet3 worksheet;

	internal RangeItemCollection(Worksheet3 sheet)
	{
		worksheet = sheet;
	}

	public void Dispose()
	{
		// Items are disposed from last to first, but they stay in the list; only the sheet
		// reference is dropped afterwards.
		for (int i = Count - 1; i >= 0; i--)
		{
			this[i].Dispose();
		}
		worksheet = null;
		GC.SuppressFinalize(this);
	}

	internal void CopyRowRanges(RangeItemCollection source, int start, int destination, int length, Worksheet3 sheet, CopyContext context)
	{
		// Nothing is copied when the two sheets belong to different parents. Otherwise each source
		// item whose Left..Right span lies fully inside start..start+length is copied with mode 1
		// and moved to destination.
		if (worksheet.GetParent() != sheet.GetParent())
		{
			return;
		}
		if (worksheet == sheet)
		{
			for (int i = 0; i < source.Count; i++)
			{
				SheetGraphic item = source[i];
				if (start <= item.Left && start + length >= item.Right)
				{
					// Within one sheet the target must clear the item. With start 10, length 5 and
					// an item spanning 11 to 13, destination 20 passes because 20 > 13.
					// Destination 12 fails both tests and throws, and items copied earlier in the
					// loop stay added.
					if (destination > item.Right || destination + length <= item.Left)
					{
						SheetGraphic copy = new SheetGraphic(this);
						copy.CopyFrom(item, context, 1, destination);
						InnerList.Add(copy);
					}
					else
					{
						throw new ArgumentException("Source and destination overlap.");
					}
				}
			}
		}
		else
		{
			// Across sheets no overlap check is made, so every item inside the span is copied.
			for (int k = 0; k < source.Count; k++)
			{
				SheetGraphic item = source[k];
				if (start <= item.Left && start + length >= item.Right)
				{
					SheetGraphic copy = new SheetGraphic(this);
					copy.CopyFrom(item, context, 1, destination);
					InnerList.Add(copy);
				}
			}
		}
	}

	internal void CopyColumnRanges(RangeItemCollection source, int start, int destination, int length, Worksheet3 sheet, CopyContext context)
	{
		// Column version of CopyRowRanges: the span is tested on Top..Bottom and copy mode 2 is
		// passed.
		if (worksheet.GetParent() != sheet.GetParent())
		{
			return;
		}
		if (worksheet == sheet)
		{
			for (int i = 0; i < source.Count; i++)
			{
				SheetGraphic item = source[i];
				if (start <= item.Top && start + length >= item.Bottom)
				{
					if (destination > item.Bottom || destination + length <= item.Top)
					{
						SheetGraphic copy = new SheetGraphic(this);
						copy.CopyFrom(item, context, 2, destination);
						InnerList.Add(copy);
					}
					else
					{
						throw new ArgumentException("Source and destination overlap.");
					}
				}
			}
		}
		else
		{
			for (int k = 0; k < source.Count; k++)
			{
				SheetGraphic item = source[k];
				if (start <= item.Top && start + length >= item.Bottom)
				{
					SheetGraphic copy = new SheetGraphic(this);
					copy.CopyFrom(item, context, 2, destination);
					InnerList.Add(copy);
				}
			}
		}
	}

	internal void CopyFrom(RangeItemCollection source, CopyContext context)
	{
		for (int i = 0; i < source.Count; i++)
		{
			SheetGraphic item = new SheetGraphic(this);
			try
			{
				// Mode 0 with offset 0 copies the item where it stands.
				item.CopyFrom(source[i], context, 0, 0);
			}
			catch (Exception ex)
			{
				// An item whose copy fails with exactly this message is skipped. Any other
				// exception is swallowed, and the item is still added as far as it was copied.
				if ("Pivot data contains cell style images.".Equals(ex.Message))
				{
					continue;
				}
			}
			InnerList.Add(item);
		}
	}

	internal void RemoveMatching(CellRange6 range, int count, ShiftKind kind)
	{
		for (int i = 0; i < Count; i++)
		{
			// When Shift reports true the item is removed. Stepping i back one keeps the item that
			// slides into slot i from being skipped.
			if (this[i].Shift(range, count, kind))
			{
				int removed = i;
				int previous = i - 1;
				i = previous;
				RemoveItemAt(removed);
			}
		}
	}

	internal void ApplyChange(int row, int column, int rows, int columns, ChangeInfo info)
	{
		for (int i = 0; i < Count; i++)
		{
			SheetGraphic item = this[i];
			bool removed = item.ApplyChange(row, column, rows, columns, info);
			if (removed)
			{
				// The removal and the step back happen first, so ContainsSheet sees only the
				// remaining items. The Source entry is removed from the workbook names only when
				// no remaining item shares it.
				RemoveItemAt(i);
				i--;
				if (!ContainsSheet(item.Source))
				{
					RemoveForSheet(item.Source);
				}
			}
		}
	}

	internal void ApplyRangeShift(int row, int column, int rows, int columns)
	{
		for (int i = 0; i < Count; i++)
		{
			SheetGraphic item = this[i];
			// Same removal and name clean-up as ApplyChange, driven by a plain range shift.
			bool removed = item.ApplyRangeShift(row, column, rows, columns);
			if (removed)
			{
				RemoveItemAt(i);
				i--;
				if (!ContainsSheet(item.Source))
				{
					RemoveForSheet(item.Source);
				}
			}
		}
	}

	internal bool ContainsSheet(EntryBase entry)
	{
		for (int i = 0; i < Count; i++)
		{
			// The comparison is by reference.
			if (this[i].Source == entry)
			{
				return true;
			}
		}
		return false;
	}

	internal Cell2 InvokeAt(int row, int column, string name, Cell2[] arguments, EvalContext context)
	{
		SheetGraphic item = FindAt(row, column);
		if (item == null)
		{
			// No item covers the cell, so the call yields an invalid-reference error instead of
			// being forwarded.
			return ErrorValue.InvalidReference;
		}
		return item.Invoke(name, arguments, context);
	}

	/// <summary>
	/// Every workbook name equal to entry is removed at its index. The loop runs from last to first,
	/// so a removal does not disturb the entries still to be visited.
	/// </summary>
	internal void RemoveForSheet(EntryBase entry)
	{
		// When the workbook has no name list, count stays 0 and nothing is removed.
		int count = 0;
		if (worksheet.GetParent().GetWorkbook().GetNames() != null)
		{
			count = worksheet.GetParent().GetWorkbook().GetNames().Count;
		}
		for (int i = count - 1; i >= 0; i--)
		{
			EntryBase current = worksheet.GetParent().GetWorkbook().GetNames()[i];
			if (entry == current)
			{
				worksheet.GetParent().GetWorkbook().GetNames().RemoveAt(i);
			}
		}
	}

	internal ArrayList ToRangeList()
	{
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < Count; i++)
		{
			SheetGraphic item = this[i];
			CellRange6 range = default(CellRange6);
			// Left/Right become rows and Top/Bottom become columns, the same reading FindAt uses.
			// The boxed ranges come out in item order.
			range.FirstRow = item.Left;
			range.LastRow = item.Right;
			range.FirstColumn = item.Top;
			range.LastColumn = item.Bottom;
			arrayList.Add(range);
		}
		return arrayList;
	}

	public int AddByAddress(string sourceName, string cellName, string name)
	{
		// Parses cellName into row and column, then adds the item as AddToSheet does.
		DateConverter3.ParseCellName(cellName, out int row, out int column);
		return AddToSheet(sourceName, row, column, name);
	}

	public int AddByAddressChecked(string sourceName, string cellName, string name, bool register)
	{
		DateConverter3.ParseCellName(cellName, out int row, out int column);
		return AddToSheetChecked(sourceName, row, column, name, register);
	}

	public int AddToSheet(string sourceName, int row, int column, string name)
	{
		EntryList4 entries = worksheet.workbook.GetNames();
		// The register flag is always true here. The item is built from the entry found at the
		// returned index.
		int index = entries.RegisterName(sourceName, worksheet, true);
		return AddInternal(entries[index], row, column, name);
	}

	public int AddToSheetChecked(string sourceName, int row, int column, string name, bool register)
	{
		EntryList4 entries = worksheet.workbook.GetNames();
		// Same as AddToSheet, but the caller chooses the register flag.
		int index = entries.RegisterName(sourceName, worksheet, register);
		return AddInternal(entries[index], row, column, name);
	}

	public int AddAtAddress(SheetGraphic item, string cellName, string name)
	{
		DateConverter3.ParseCellName(cellName, out int row, out int column);
		return AddAt(item, row, column, name);
	}

	public int AddAt(SheetGraphic item, int row, int column, string name)
	{
		// Reuses the Source entry of the given item, so both items refer to the same name entry.
		return AddInternal(item.Source, row, column, name);
	}

	public int AddByAddresses(string[] names, bool isExternal, Linkage linkage, string cellName, string name)
	{
		DateConverter3.ParseCellName(cellName, out int row, out int column);
		return AddFromNames(names, isExternal, linkage, row, column, name);
	}

	public int AddFromNames(string[] names, bool isExternal, Linkage linkage, int row, int column, string name)
	{
		EntryList4 entries = worksheet.workbook.GetNames();
		// Looks up or adds an AddIn symbol for names, then builds the item on that entry.
		int index = entries.AddOrGetSymbol(BuiltinKind.AddIn, names, isExternal, linkage);
		EntryBase entry = entries[index];
		return AddInternal(entry, row, column, name);
	}

	internal int AddInternal(EntryBase source, int row, int column, string name)
	{
		// Column is narrowed to short. The settings are marked modified before appending, so the
		// returned Count - 1 is the new item's index.
		SheetGraphic item = new SheetGraphic(this, source, row, (short)column, name);
		worksheet.GetParent().GetSettings().MarkModified();
		InnerList.Add(item);
		return Count - 1;
	}

	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public SheetGraphic this[int index]
	{
		get
		{
			return (SheetGraphic)InnerList[index];
		}
	}

	public SheetGraphic FindByName(string name)
	{
		if (name == null)
		{
			return null;
		}
		// Both sides are upper-cased, so the match ignores case. Items without a name are skipped,
		// and the first match in list order wins.
		string text = name.ToUpper();
		for (int i = 0; i < Count; i++)
		{
			SheetGraphic item = (SheetGraphic)InnerList[i];
			if (item.GetCellName() != null && item.GetCellName().ToUpper().Equals(text))
			{
				return item;
			}
		}
		return null;
	}

	public SheetGraphic FindAt(int row, int column)
	{
		for (int i = 0; i < Count; i++)
		{
			SheetGraphic item = (SheetGraphic)InnerList[i];
			// Bounds are inclusive and the first item in list order wins. An item with Left 2,
			// Right 5, Top 1 and Bottom 3 matches row 5, column 1, but not row 6.
			if (row >= item.Left && row <= item.Right && column >= item.Top && column <= item.Bottom)
			{
				return item;
			}
		}
		return null;
	}

	public void RemoveAll()
	{
		// Runs from last to first so each removal leaves the unvisited indices valid. Every item
		// goes through RemoveItem, which releases its resources.
		for (int i = Count - 1; i >= 0; i--)
		{
			RemoveItemAt(i);
		}
	}

	internal void AddItem(SheetGraphic item)
	{
		// Appends a ready-made item and marks the settings modified, as AddInternal does.
		worksheet.GetParent().GetSettings().MarkModified();
		InnerList.Add(item);
	}

	public void RemoveItem(SheetGraphic item)
	{
		RemoveItemWithDispose(item, false);
	}

	public void RemoveItemWithDispose(SheetGraphic item, bool keepData)
	{
		// When the Source entry no longer contains the item, that entry is removed from the
		// workbook names.
		if (item.Source != null && !item.Source.Contains(item))
		{
			worksheet.workbook.GetNames().RemoveEntry(item.Source);
		}
		// With keepData true, ReleaseResources is skipped, so the item's data survives its removal
		// from the list.
		if (!keepData)
		{
			item.ReleaseResources();
		}
		InnerList.Remove(item);
	}

	public void RemoveItemAt(int index)
	{
		RemoveItem(this[index]);
	}

	public void RemoveItemAtWithDispose(int index, bool keepData)
	{
		RemoveItemWithDispose(this[index], keepData);
	}

	internal void ShiftRows(int start, int count)
	{
		// Runs from last to first so RemoveItemAt does not move unvisited items. Items with page
		// fields are measured by their offset bounds, the others by their plain bounds.
		for (int i = Count - 1; i >= 0; i--)
		{
			SheetGraphic item = this[i];
			bool hasPageFields = item.PageFields().Count() != 0;
			CellRange6 bounds = hasPageFields ? item.GetOffsetBounds() : item.GetBounds();
			bool deleted = false;
			CellRange6 shifted = RangeOps.ShiftHorizontal(bounds, start, count, ref deleted);
			if (deleted)
			{
				RemoveItemAt(i);
			}
			else
			{
				// A shift that would change the row span, cutting into the item rather than moving
				// it, is rejected with an exception. Only whole moves are applied.
				if (shifted.LastRow - shifted.FirstRow != bounds.LastRow - bounds.FirstRow)
				{
					throw new FormulaException(ErrorKind.PivotTable, "The api is not support for now.");
				}
				// Only Left is moved. With page fields, Left is set to the shifted first row plus
				// the page-field count plus one: first row 8 with two page fields gives Left 11.
				if (!hasPageFields)
				{
					item.Left = shifted.FirstRow;
				}
				else
				{
					item.Left = shifted.FirstRow + item.PageFields().Count() + 1;
				}
			}
		}
	}

	internal void ShiftColumns(byte start, byte count)
	{
		for (int i = Count - 1; i >= 0; i--)
		{
			SheetGraphic item = this[i];
			// Column version of ShiftRows. It always uses offset bounds and moves only Top,
			// narrowed to short.
			CellRange6 bounds = item.GetOffsetBounds();
			bool isDelete = false;
			CellRange6 shifted = RangeOps.ShiftVertical(bounds, start, count, ref isDelete);
			if (isDelete)
			{
				RemoveItemAt(i);
				continue;
			}
			if (shifted.LastColumn - shifted.FirstColumn != bounds.LastColumn - bounds.FirstColumn)
			{
				throw new FormulaException(ErrorKind.PivotTable, "The api is not support for now.");
			}
			item.Top = (short)shifted.FirstColumn;
		}
	}

	private string GetGrandTotalLabel()
	{
		return worksheet.GetOwnerBook().GetSettings().GetStrings().GetGrandTotalLabel();
	}

	private string GetTotalLabel()
	{
		return worksheet.GetOwnerBook().GetSettings().GetStrings().GetTotalLabel();
	}

	internal bool IsTotalCell(int row, int column)
	{
		int count = Count;
		SheetGraphic item = null;
		for (int i = 0; i < count; i++)
		{
			item = this[i];
			// The cell must lie in a printable item, between rows Left and DataLeft and between
			// column Top and DataTop plus the column-field count. Its text is then compared with
			// the total labels and the field names.
			if (row >= item.Left && row <= item.DataLeft && column >= item.Top && column <= item.DataTop + item.ColumnFields().Count() && item.IsPrintable)
			{
				string text = worksheet.GetCells().GetCell(row, column, false).GetStringValue();
				if (GetGrandTotalLabel().Equals(text) || GetTotalLabel().Equals(text))
				{
					return true;
				}
				// Columns left of DataTop are checked against row-field names, the rest against
				// column-field names.
				if (column < item.DataTop)
				{
					if (HasRowField(text, item))
					{
						return true;
					}
				}
				else if (HasColumnField(text, item))
				{
					return true;
				}
			}
		}
		return false;
	}

	internal bool HasRowField(string name, SheetGraphic item)
	{
		CacheItemStore fields = item.RowFields();
		int count = fields.Count();
		ColumnInfo5 field = null;
		for (int i = 0; i < count; i++)
		{
			field = fields[i];
			// Exact, case-sensitive match on the field name or, when one is set, its display name.
			if (field.GetName().Equals(name) || (field.GetDisplayName() != null && field.GetDisplayName().Equals(name)))
			{
				return true;
			}
		}
		return false;
	}

	internal bool HasColumnField(string name, SheetGraphic item)
	{
		// Column-field version of HasRowField.
		CacheItemStore fields = item.ColumnFields();
		int count = fields.Count();
		ColumnInfo5 field = null;
		for (int i = 0; i < count; i++)
		{
			field = fields[i];
			if (field.GetName().Equals(name) || (field.GetDisplayName() != null && field.GetDisplayName().Equals(name)))
			{
				return true;
			}
		}
		return false;
	}
}
