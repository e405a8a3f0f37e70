/*
 * Keeps a worksheet's tables in list order and answers cell queries against their inclusive row
 * and column bounds. Every add goes through AddEntry, which also records the table in the
 * workbook's TableNames map under its upper-cased resolved name. New tables are named "_" plus the
 * workbook's TableCounter, which is raised before each creation. Copies create all destination
 * tables first and copy column data only afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ShapeCollection : System.Collections.CollectionBase
{
	/// <summary>
	/// Gives access to the workbook that holds the shared table counter and the name map.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private readonly Worksheet3 worksheet;
	/// <summary>
	/// Starts as NormalSelection; CommitItemsReverse sets RemovingSelection and ResetState restores
	/// NormalSelection.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal SelectionState4 state;

	internal ShapeCollection(Worksheet3 sheet)
	{
		worksheet = sheet;
		this.state = new NormalSelection(this);
	}

	/// <summary>
	/// An empty collection returns before the state changes; otherwise EnsureCache runs on tables
	/// from last to first.
	/// </summary>
	internal void CommitItemsReverse()
	{
		if (Count < 1)
		{
			return;
		}
		this.state = new RemovingSelection(this);
		int i = Count - 1;
		while (i > -1)
		{
			((Table)InnerList[i]).EnsureCache();
			i--;
		}
	}

	internal void ResetState()
	{
		this.state = new NormalSelection(this);
	}

	internal CellFormat7 GetHotspot(int row, int column)
	{
		Table table = ItemAt(row, column);
		if (table != null)
		{
			return table.GetCell(row, column);
		}
		return null;
	}

	/// <summary>
	/// A free name is returned unchanged; otherwise the counter rises until "_" plus the counter is
	/// free, so with counter 4 and "_5" taken the result is "_6" and the counter ends at 6.
	/// </summary>
	internal string MakeUniqueName(string tableName)
	{
		while (SignatureCodec.FindByName(this.worksheet.workbook, tableName) != null)
		{
			this.worksheet.workbook.TableCounter++;
			tableName = "_" + this.worksheet.workbook.TableCounter.ToString();
		}
		return tableName;
	}

	internal void CopyFrom(ShapeCollection srcItem, CopyContext context)
	{
		Clear();
		string nextName;
		// Source names are kept only when copying across workbooks and the context does not force
		// renaming.
		bool keepNames = srcItem.worksheet.workbook != worksheet.workbook && !context.ForceRename();
		for (int i = 0; i < srcItem.Count; i++)
		{
			Table srcTable = srcItem[i];
			// The counter advances for every table, even when a kept name is used, and its new
			// value goes to the table's constructor.
			worksheet.workbook.TableCounter++;
			nextName = "_" + worksheet.workbook.TableCounter.ToString();
			// A kept name is used only if the destination workbook has no table with that name;
			// otherwise the generated name stays.
			if (keepNames && SignatureCodec.FindByName(worksheet.workbook, srcTable.GetResolvedName()) == null)
			{
				nextName = srcTable.GetResolvedName();
			}
			if (!keepNames)
			{
				nextName = MakeUniqueName(nextName);
			}
			Table destTable = new Table(this, nextName, worksheet.workbook.TableCounter);
			destTable.CopyFrom(srcTable, context);
			AddEntry(destTable);
			context.MapTableId(srcTable.GetPosition(), destTable.GetPosition());
		}
		// Columns are copied only after every table exists and every id is mapped, and because
		// Clear emptied the list first, index i pairs each source with its copy.
		for (int i = 0; i < srcItem.Count; i++)
		{
			Table srcTable = srcItem[i];
			this[i].GetColumns().CopyFrom(srcTable.GetColumns(), context);
		}
	}

	internal void CopyRegion(ShapeCollection srcItem, CellRange6 rcSrc,
		CellRange6 rcDest, CopyContext context)
	{
		List<Table> list;
		int i;
		Table table;
		// Walking backward keeps indexes valid after RemoveAt; the row test lets a table end one
		// row past the range, so a range ending at row 10 still removes a table ending at row 11.
		int j = Count - 1;
		while (j >= 0)
		{
			Table table2 = this[j];
			int firstRow = table2.GetFirstRow();
			int firstColumn = table2.GetFirstColumn();
			int lastRow = table2.GetLastRow();
			int lastColumn = table2.GetLastColumn();
			if (rcDest.StartRow <= firstRow && rcDest.StartColumn <= firstColumn &&
				rcDest.EndRow >= lastRow - 1 && rcDest.EndColumn >= lastColumn)
			{
				RemoveAt(j);
			}
			j--;
		}
		j = srcItem.Count;
		list = new List<Table>();
		i = 0;
		Table table3;
		while (i < j)
		{
			table3 = srcItem[i];
			int firstRow3 = table3.GetFirstRow();
			int firstColumn3 = table3.GetFirstColumn();
			int lastRow3 = table3.GetLastRow();
			int lastColumn3 = table3.GetLastColumn();
			// Matching tables are copied and shifted by the offset between the range starts while
			// keeping their size; with source start row 2 and destination start 20, a table on
			// rows 4–8 moves to rows 22–26.
			if (rcSrc.StartRow <= firstRow3 && rcSrc.StartColumn <= firstColumn3 &&
				rcSrc.EndRow >= lastRow3 - 1 && rcSrc.EndColumn >= lastColumn3)
			{
				worksheet.workbook.TableCounter++;
				table = new Table(this, "_" + worksheet.workbook.TableCounter.ToString(), worksheet.workbook.TableCounter);
				table.CopyFrom(table3, context);
				int rowSpan = lastRow3 - firstRow3;
				int columnSpan = lastColumn3 - firstColumn3;
				table.SetFirstRow(rcDest.StartRow
					+ table3.GetFirstRow() - rcSrc.StartRow);
				table.SetFirstColumn(rcDest.StartColumn
					+ table3.GetFirstColumn() - rcSrc.StartColumn);
				table.SetLastRow(table.GetFirstRow() + rowSpan);
				table.SetLastColumn(table.GetFirstColumn() + columnSpan);
				AddEntry(table);
				// Sources and copies go in as adjacent pairs, so the loop below reads two entries
				// per step.
				list.Add(table3);
				list.Add(table);
			}
			i++;
		}
		i = 0;
		while (i < list.Count)
		{
			table3 = list[i];
			table = list[i + 1];
			table.GetColumns().CopyFrom(table3.GetColumns(), context);
			i += 2;
		}
	}

	/// <summary>
	/// The search runs from the last table backward, so with overlapping tables it returns the
	/// newest, while ItemAt returns the oldest; it returns -1 when no table holds the cell.
	/// </summary>
	internal int IndexAt(int row, int column)
	{
		int i = Count - 1;
		while (i > -1)
		{
			Table curc = (Table)InnerList[i];
			if (row >= curc.GetFirstRow() && row <= curc.GetLastRow() &&
				column >= curc.GetFirstColumn() && column <= curc.GetLastColumn())
			{
				return i;
			}
			i--;
		}
		return -1;
	}

	internal Table ItemAt(int row, int column)
	{
		for (int i = 0; i < Count; i++)
		{
			Table table = (Table)InnerList[i];
			if (row >= table.GetFirstRow() && row <= table.GetLastRow() &&
				column >= table.GetFirstColumn() && column <= table.GetLastColumn())
			{
				return table;
			}
		}
		return null;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Table this[int index]
	{
		get
		{
			return (Table) InnerList[index];
		}
	}

	public Table FindByTitle(string tableName)
	{
		for (int i = 0; i < InnerList.Count; i++)
		{
			Table table = (Table)InnerList[i];
			if (StringHelpers.EqualsIgnoreCase(table.GetName(), tableName))
			{
				return table;
			}
		}
		return null;
	}

	internal Table FindByName(string tableName)
	{
		for (int i = 0; i < InnerList.Count; i++)
		{
			Table table = (Table)InnerList[i];
			if (StringHelpers.EqualsIgnoreCase(table.GetResolvedName(), tableName))
			{
				return table;
			}
		}
		return null;
	}

	public int AddItem(int row, int column, int lastRow, int lastColumn,
		bool wrapLines)
	{
		worksheet.workbook.TableCounter++;
		Table table = new Table(this, "_" + worksheet.workbook.TableCounter.ToString(),
			worksheet.workbook.TableCounter);
		table.InitializeRange(row, column, lastRow, lastColumn, wrapLines);
		AddEntry(table);
		return Count - 1;
	}

	public int AddParsedItem(string startCell, string endCell, bool wrapLines)
	{
		int row, column;
		DateConverter3.ParseCellName(startCell, out row, out column);
		int lastRow, lastColumn;
		DateConverter3.ParseCellName(endCell, out lastRow, out lastColumn);

		worksheet.workbook.TableCounter++;
		Table table = new Table(this, "_" + worksheet.workbook.TableCounter.ToString(),
			worksheet.workbook.TableCounter);
		table.InitializeRange(row, column, lastRow, lastColumn,
			wrapLines);
		AddEntry(table);
		return Count - 1;
	}

	internal int AddNewItem()
	{
		worksheet.workbook.TableCounter++;
		Table table = new Table(this, "_" + worksheet.workbook.TableCounter.ToString(),
			worksheet.workbook.TableCounter);
		AddEntry(table);
		return Count - 1;
	}

	/// <summary>
	/// i-- checks again the entry that slid into the removed slot, so no table is skipped.
	/// </summary>
	internal void RemoveMatching(int top, int left, int bottom, int right)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].TryInsertCells(top, left, bottom, right))
			{
				RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Removes only tables lying wholly inside the inclusive range; tables that only partly overlap
	/// stay.
	/// </summary>
	internal void RemoveContained(int row, int column, int lastRow, int lastColumn)
	{
		for (int i = 0; i < Count; i++)
		{
			Table table = this[i];
			if (table.GetFirstRow() >= row && table.GetLastRow() <= lastRow &&
				table.GetFirstColumn() >= column &&
				table.GetLastColumn() <= lastColumn)
			{
				RemoveAt(i);
				i--;
			}
		}
	}

	internal void ApplyToItems(CellRange6 clipRect, int direction,
		ShiftKind shiftKind)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].ApplyShift(clipRect, direction, shiftKind))
			{
				RemoveAt(i);
				i--;
			}
		}
	}

	internal bool AllMatch(CellRange6 vw)
	{
		for (int i = Count - 1; i > -1; i--)
		{
			if (!this[i].OverlapsRange(vw))
			{
				return false;
			}
		}
		return true;
	}

	internal bool AllOthersMatch(Table ignore, int row, int
		column, int lastRow, int lastColumn, ShiftKind shiftKind)
	{
		for (int i = 0; i < Count; i++)
		{
			Table table = this[i];
			if (table != ignore &&
				!table.CanShift(row, column, lastRow, lastColumn,
				shiftKind))
			{
				return false;
			}
		}
		return true;
	}

	internal bool AnyMatches(CellRange6 viewRect)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].ContainsRange(viewRect))
			{
				return true;
			}
		}
		return false;
	}

	internal void RemoveMatchingRange(int top, int left, int bottom, int right)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].TryDeleteCells(top, left, bottom, right))
			{
				RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// A table with a null resolved name is listed but not mapped; a later table with the same
	/// upper-cased name replaces the earlier map entry.
	/// </summary>
	internal int AddEntry(Table table)
	{
		if (table.GetResolvedName() != null)
		{
			GetDocument().workbook.TableNames[table.GetResolvedName().ToUpper()] = table;
		}
		InnerList.Add(table);
		return Count - 1;
	}

	internal Table FindById(int index)
	{
		for (int i = 0; i < Count; i++)
		{
			if (this[i].GetPosition() == index)
			{
				return this[i];
			}
		}
		return null;
	}

	internal void NotifyMoved(int count, int fromIndex)
	{
	}

	internal Worksheet3 GetDocument()
	{
		return worksheet;
	}

	/// <summary>
	/// True when some table with filter criteria has a filter range starting on this row and
	/// spanning this column.
	/// </summary>
	internal bool IsHotAt(int row, int column)
	{
		for (int i = 0; i < Count; i++)
		{
			Table table = this[i];
			if (table.HasFilterCriteria() &&
				row == table.EnsureFilter().GetRange().StartRow &&
				(column >= table.EnsureFilter().GetRange().StartColumn &&
				column <= table.EnsureFilter().GetRange().EndColumn))
			{
				return true;
			}
		}
		return false;
	}

	internal void ApplyStyle(ParserContext2 context)
	{
		for (int i = 0; i < Count; i++)
		{
			this[i].UpdateColumns(context);
		}
	}

	public void DeselectAll()
	{
		SetAllSelected(false);
	}

	internal void SetAllSelected(bool selected)
	{
		for (int i = 0; i < Count; i++)
		{
			this[i].SyncHeaders(selected);
		}
	}

	/// <summary>
	/// Removes the table from the list only; the workbook name map is left as it is.
	/// </summary>
	internal void RemoveEntry(Table table)
	{
		InnerList.Remove(table);
	}

	/// <summary>
	/// Stops after the first table whose notification leaves the visitor stopped; the finally block
	/// disposes the enumerator even on early return.
	/// </summary>
	internal void ForEachItem(Visitor visitor)
	{
		IEnumerator enumerator = GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				Table table = (Table) enumerator.Current;
				table.NotifyColumns(visitor);
				if (visitor.IsStopped())
				{
					return;
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
