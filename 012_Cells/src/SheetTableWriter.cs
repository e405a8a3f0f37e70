/*
 * Places the cells of one mapped path from a named content run onto a worksheet, starting at a
 * given row and column. The result is either single mapped cells or a table with a header row and
 * one data row. WriteTable resolves the path in the run's node table, and a path that names no
 * node is treated as an attribute of its parent. It first collects the areas already taken by
 * mapped cells and tables, then tries to reuse or extend an overlapping or adjacent table, and
 * only then creates new records. currentColumn advances by one per written column and is shared by
 * all writing helpers, so their call order sets the column layout.
 */
using System;
using System.Collections;

internal sealed class SheetTableWriter
{
	[Tracked]
	private Worksheet2 worksheet;
	[Tracked]
	private string mapName;
	private int startRow;
	private int startColumn;
	private int currentRow;
	private int currentColumn;
	[Tracked]
	private string path;
	[Tracked]
	private Worksheet3 sheet;
	[Tracked]
	private Workbook3 workbook;
	/// <summary>
	/// Number of columns the mapping occupies. It is set to 1 for an attribute path and incremented
	/// by CountItems for a node path, starting from its current value.
	/// </summary>
	private int itemCount;
	internal SheetTableWriter(Worksheet2 worksheet, string mapName, int row, int column, string path)
	{
		this.worksheet = worksheet;
		sheet = worksheet.workbook;
		workbook = worksheet.GetBook();
		this.mapName = mapName;
		startRow = row;
		startColumn = column;
		currentRow = row;
		this.currentColumn = column;
		this.path = path;
	}
	/// <summary>
	/// Returns without writing when the run, the node, its parent node or the attribute cannot be
	/// found.
	/// </summary>
	internal void WriteTable()
	{
		ContentRun run = workbook.GetContentRuns().FindByName(mapName);
		if (run == null)
		{
			return;
		}
		Table table;
		Hashtable hashtable = run.GetNodeTable();
		ArrayList arrayList = this.CollectBindings();
		TreeNode4 node = (TreeNode4)hashtable[path];
		Table foundTable;
		if (node == null)
		{
			// The path must contain '/'. The text before the last '/' is the parent node path, and
			// the text after it is the attribute name.
			int num = path.LastIndexOf('/');
			string text = path.Substring(0, num);
			node = (TreeNode4)hashtable[text];
			if (node == null)
			{
				return;
			}
			string name = path.Substring(num + 1);
			CategoryEntry entry = node.FindAttribute(name);
			if (entry == null)
			{
				return;
			}
			// A repeated attribute cannot be placed in a single cell, so it raises
			// ArgumentException.
			if (entry.IsRepeated())
			{
				throw new ArgumentException(StringPool.Lookup(-187942433) + path + StringPool.Lookup(-187942488));
			}
			this.itemCount = 1;
			// Without showMarker on the parent, the attribute becomes one mapped cell at the start
			// position, unless an existing table can take it.
			if (!node.showMarker)
			{
				CellRange6 range = default(CellRange6);
				range.FirstRow = this.startRow;
				range.FirstColumn = this.startColumn;
				range.LastRow = this.startRow;
				range.LastColumn = this.startColumn;
				foundTable = FindTable(arrayList, range, run.GetMapIndex());
				if (this.TryMergeEntry(foundTable, entry, text, run, range, arrayList))
				{
					return;
				}
				this.AddMappedCell(run, text, entry);
				this.currentColumn++;
				return;
			}
			// With showMarker, the attribute goes into a two-row area: the header at startRow and
			// the data at startRow + 1.
			CellRange6 range2 = default(CellRange6);
			range2.FirstRow = this.startRow;
			range2.FirstColumn = this.startColumn;
			range2.LastRow = this.startRow + 1;
			range2.LastColumn = this.startColumn;
			table = FindTable(arrayList, range2, run.GetMapIndex());
			if (this.TryMergeEntry(table, entry, text, run, range2, arrayList))
			{
				return;
			}
			// No table could be reused, so a new one is added and the header value of its created
			// column is written into the current cell.
			int num2 = sheet.GetTables().Add();
			table = sheet.GetTables()[num2];
			table.SetFirstRow(this.startRow);
			table.SetLastRow(this.startRow + 1);
			Cell cell = SeriesTableWriter.CreateCellForEntry(run, table, text, 0, entry);
			this.worksheet[this.currentRow, this.currentColumn].PutValue(cell.GetValue());
			this.currentColumn++;
			table.SetFirstColumn(this.startColumn);
			table.SetLastColumn(this.startColumn + table.GetColumns().Count - 1);
			this.FinishTable(table, run);
			sheet.RefreshRange(table.GetFirstRow(), table.GetFirstColumn(), table.GetLastRow(), table.GetLastColumn());
		}
		else
		{
			// For a node path, the subtree is validated and its columns counted before any range
			// is built, because the range ends at startColumn + itemCount - 1. For example, a node
			// with two attributes and one leaf child gives itemCount 3, covering startColumn to
			// startColumn + 2.
			string text2 = path.Substring(0, path.LastIndexOf('/'));
			SheetTableWriter.ValidateNode(node, text2);
			// A showMarker anywhere in the subtree makes the whole node a table; otherwise each
			// column becomes a separate mapped cell.
			bool flag = this.HasShownMarker(node);
			CountItems(node, text2);
			if (!flag)
			{
				CellRange6 range3 = default(CellRange6);
				range3.FirstRow = this.startRow;
				range3.FirstColumn = this.startColumn;
				range3.LastRow = this.startRow;
				range3.LastColumn = this.startColumn + this.itemCount - 1;
				foundTable = FindTable(arrayList, range3, run.GetMapIndex());
				if (this.TryMergeNode(foundTable, node, text2, run, range3, arrayList))
				{
					return;
				}
				this.WriteMappedCells(node, text2, run);
				return;
			}
			else
			{
				CellRange6 range4 = default(CellRange6);
				range4.FirstRow = this.startRow;
				range4.FirstColumn = this.startColumn;
				range4.LastRow = this.startRow + 1;
				range4.LastColumn = this.startColumn + this.itemCount - 1;
				foundTable = FindTable(arrayList, range4, run.GetMapIndex());
				if (this.TryMergeNode(foundTable, node, text2, run, range4, arrayList))
				{
					return;
				}
				int num3 = sheet.GetTables().Add();
				foundTable = sheet.GetTables()[num3];
				foundTable.SetFirstRow(this.startRow);
				foundTable.SetLastRow(this.startRow + 1);
				this.WriteNodeColumns(node, text2, run, foundTable, 0);
				foundTable.SetFirstColumn(this.startColumn);
				foundTable.SetLastColumn(this.startColumn + foundTable.GetColumns().Count - 1);
				this.FinishTable(foundTable, run);
				sheet.RefreshRange(foundTable.GetFirstRow(), foundTable.GetFirstColumn(), foundTable.GetLastRow(), foundTable.GetLastColumn());
			}
		}
	}
	/// <summary>
	/// Tries three placements in order: the table already overlapping the range, a table ending in
	/// the column just left of it, and a table starting in the column just right of it. Returns
	/// true once columns are written into one of them; false tells the caller to create new
	/// records. An overlapping table that cannot be extended raises ArgumentException here, whereas
	/// TryMergeEntry falls through to the neighbour checks.
	/// </summary>
	private bool TryMergeNode(Table table, TreeNode4 node, string nodePath, ContentRun run, CellRange6 range, ArrayList bindings)
	{
		Table candidate = table;
		if (candidate != null)
		{
			if (!this.CanExtend(candidate, range, bindings, run))
			{
				throw new ArgumentException(StringPool.Lookup(-187942513));
			}
			// A table with GetFirstKey of -1 has its column names reset to defaults before mapped
			// columns are added.
			if (candidate.GetFirstKey() == -1)
			{
				ResetColumnNames(candidate);
			}
			this.WriteNodeColumns(node, nodePath, run, candidate, candidate.GetColumns().NextIndex());
			// The old last column is kept so that only the newly added columns get refreshed.
			int num = candidate.GetLastColumn();
			candidate.SetLastColumn(candidate.GetFirstColumn() + candidate.GetColumns().Count - 1);
			this.FinishTable(candidate, run);
			if (num < range.LastColumn)
			{
				sheet.RefreshRange(candidate.GetFirstRow(), num + 1, candidate.GetLastRow(), range.LastColumn);
			}
			return true;
		}
		if (range.FirstColumn > 0)
		{
			candidate = this.FindTableEndingAt(bindings, range.FirstRow, range.FirstColumn - 1);
			if (candidate != null && this.CanExtend(candidate, range, bindings, run))
			{
				if (candidate.GetFirstKey() == -1)
				{
					ResetColumnNames(candidate);
				}
				this.WriteNodeColumns(node, nodePath, run, candidate, candidate.GetColumns().NextIndex());
				candidate.SetLastColumn(candidate.GetFirstColumn() + candidate.GetColumns().Count - 1);
				this.FinishTable(candidate, run);
				sheet.RefreshRange(candidate.GetFirstRow(), range.FirstColumn, candidate.GetLastRow(), range.LastColumn);
				return true;
			}
		}
		// The right-hand neighbour is searched only while range.LastColumn is below the limit from
		// GetMaxColumn.
		int captionCount = SheetTableWriter.GetMaxColumn(sheet.GetWorkbook());
		if (range.LastColumn < captionCount)
		{
			candidate = FindTableStartingAt(bindings, range.FirstRow, range.LastColumn + 1);
			if (candidate != null && this.CanExtend(candidate, range, bindings, run))
			{
				if (candidate.GetFirstKey() == -1)
				{
					ResetColumnNames(candidate);
				}
				this.WriteNodeColumns(node, nodePath, run, candidate, candidate.GetColumns().NextIndex());
				// Merging into a table on the right moves its first column back to startColumn, so
				// the table also covers the new columns on its left.
				candidate.SetFirstColumn(this.startColumn);
				candidate.SetLastColumn(candidate.GetFirstColumn() + candidate.GetColumns().Count - 1);
				this.FinishTable(candidate, run);
				sheet.RefreshRange(candidate.GetFirstRow(), range.FirstColumn, candidate.GetLastRow(), range.LastColumn);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Uses the same three-step search as TryMergeNode, but for a single attribute. In an
	/// overlapping table, the existing column under range.FirstColumn is rebound in place, and no
	/// range refresh is done because no column was added.
	/// </summary>
	private bool TryMergeEntry(Table table, CategoryEntry entry, string entryPath, ContentRun run, CellRange6 range, ArrayList bindings)
	{
		Table candidate = table;
		if (candidate != null)
		{
			if (this.CanExtend(candidate, range, bindings, run))
			{
				if (candidate.GetFirstKey() == -1)
				{
					ResetColumnNames(candidate);
				}
				Cell cell = candidate.GetColumns()[range.FirstColumn - candidate.GetFirstColumn()];
				SheetTableWriter.BindColumn(run, cell, entryPath, entry);
				this.currentColumn++;
				this.FinishTable(candidate, run);
				return true;
			}
		}
		if (range.FirstColumn > 0)
		{
			candidate = this.FindTableEndingAt(bindings, range.FirstRow, range.FirstColumn - 1);
			if (candidate != null && this.CanExtend(candidate, range, bindings, run))
			{
				if (candidate.GetFirstKey() == -1)
				{
					ResetColumnNames(candidate);
				}
				Cell cell2 = SeriesTableWriter.CreateCellForEntry(run, candidate, entryPath, candidate.GetColumns().NextIndex(), entry);
				this.worksheet[this.currentRow, this.currentColumn].PutValue(cell2.GetValue());
				this.currentColumn++;
				candidate.SetLastColumn(candidate.GetFirstColumn() + candidate.GetColumns().Count - 1);
				this.FinishTable(candidate, run);
				sheet.RefreshRange(candidate.GetFirstRow(), range.FirstColumn, candidate.GetLastRow(), range.LastColumn);
				return true;
			}
		}
		int captionCount = SheetTableWriter.GetMaxColumn(sheet.GetWorkbook());
		if (range.LastColumn < captionCount)
		{
			candidate = FindTableStartingAt(bindings, range.FirstRow, range.LastColumn + 1);
			if (candidate != null && this.CanExtend(candidate, range, bindings, run))
			{
				if (candidate.GetFirstKey() == -1)
				{
					ResetColumnNames(candidate);
				}
				Cell cell3 = SeriesTableWriter.CreateCell(run, candidate, entryPath, candidate.GetColumns().NextIndex(), entry, 0);
				this.worksheet[this.currentRow, this.currentColumn].PutValue(cell3.GetValue());
				this.currentColumn++;
				candidate.SetFirstColumn(this.startColumn);
				candidate.SetLastColumn(candidate.GetFirstColumn() + candidate.GetColumns().Count - 1);
				this.FinishTable(candidate, run);
				sheet.RefreshRange(candidate.GetFirstRow(), range.FirstColumn, candidate.GetLastRow(), range.LastColumn);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns true when the range lies inside the table's columns. Otherwise it builds the strip
	/// of columns the table would grow into, on the table's own rows. It returns false if FindTable
	/// throws any exception for that strip. For example, a table over columns 3–5 gives the strip
	/// 6–7 for range 4–7, and 1–2 for range 1–4.
	/// </summary>
	private bool CanExtend(Table table, CellRange6 range, ArrayList bindings, ContentRun run)
	{
		bool result = true;
		if (range.LastColumn > table.GetLastColumn() || range.FirstColumn < table.GetFirstColumn())
		{
			CellRange6 extension = default(CellRange6);
			extension.FirstRow = table.GetFirstRow();
			if (range.LastColumn > table.GetLastColumn())
			{
				extension.FirstColumn = table.GetLastColumn() + 1;
			}
			else
			{
				extension.FirstColumn = range.FirstColumn;
			}
			extension.LastRow = table.GetLastRow();
			if (range.FirstColumn < table.GetFirstColumn())
			{
				extension.LastColumn = table.GetFirstColumn() - 1;
			}
			else
			{
				extension.LastColumn = range.LastColumn;
			}
			try
			{
				SheetTableWriter.FindTable(bindings, extension, run.GetMapIndex());
			}
			catch
			{
				result = false;
			}
		}
		return result;
	}
	private void ResetColumnNames(Table table)
	{
		foreach (Cell cell in table.GetColumns())
		{
			cell.SetGroupName(ColorCodec.DefaultName(cell.Position));
		}
	}
	/// <summary>
	/// Called after every column change so the filter range matches the current table extent. It
	/// also applies the style and list kind, and the run's map id when map info exists.
	/// </summary>
	private void FinishTable(Table table, ContentRun run)
	{
		table.EnsureFilter().SetRange(SeriesTableWriter.ToReferenceText(table), false);
		table.SetTableStyleKind(BuiltInTableStyle.TableStyleMedium2);
		table.CellKind = CellKind5.List;
		if (run.GetMapInfo() != null)
		{
			table.SetBindingId(run.GetMapInfo().GetId());
		}
	}
	/// <summary>
	/// Writes one column per leaf node and per attribute, depth first, and returns the next free
	/// column index in the table. num grows only when a column is created, not when an existing
	/// column is rebound.
	/// </summary>
	private int WriteNodeColumns(TreeNode4 node, string parentPath, ContentRun run, Table table, int index)
	{
		int num = index;
		parentPath = parentPath + StringPool.Lookup(-187744852) + node.name;
		if (node.attributes.Count == 0 && node.subNodes.Count == 0)
		{
			// Each column falls into one of three cases. Past the table's right edge, or with no
			// columns yet, a column is appended. Left of the first column, a column is created at
			// position currentColumn - startColumn. Inside the table, the existing column is
			// rebound; only the first two cases write a header value into the table's first row.
			if (this.currentColumn > table.GetLastColumn() || table.GetColumns() == null || table.GetColumns().Count == 0)
			{
				Cell cell = SeriesTableWriter.CreateCellForEntry(run, table, parentPath, num, (CategoryEntry)null);
				num++;
				worksheet[table.GetFirstRow(), this.currentColumn].PutValue(cell.GetValue());
			}
			else if (this.currentColumn < table.GetFirstColumn())
			{
				Cell cell2 = SeriesTableWriter.CreateCell(run, table, parentPath, num, (CategoryEntry)null, this.currentColumn - this.startColumn);
				num++;
				worksheet[table.GetFirstRow(), this.currentColumn].PutValue(cell2.GetValue());
			}
			else
			{
				Cell cell3 = table.GetColumns()[this.currentColumn - table.GetFirstColumn()];
				SheetTableWriter.BindColumn(run, cell3, parentPath, null);
			}
			this.currentColumn++;
		}
		foreach (CategoryEntry entry in node.attributes)
		{
			if (this.currentColumn > table.GetLastColumn() || table.GetColumns() == null || table.GetColumns().Count == 0)
			{
				Cell cell4 = SeriesTableWriter.CreateCellForEntry(run, table, parentPath, num, entry);
				num++;
				worksheet[table.GetFirstRow(), this.currentColumn].PutValue(cell4.GetValue());
			}
			else if (this.currentColumn < table.GetFirstColumn())
			{
				Cell cell5 = SeriesTableWriter.CreateCell(run, table, parentPath, num, entry, this.currentColumn - this.startColumn);
				num++;
				worksheet[table.GetFirstRow(), this.currentColumn].PutValue(cell5.GetValue());
			}
			else
			{
				Cell cell6 = table.GetColumns()[this.currentColumn - table.GetFirstColumn()];
				SheetTableWriter.BindColumn(run, cell6, parentPath, entry);
			}
			this.currentColumn++;
		}
		foreach (TreeNode4 child in node.subNodes)
		{
			num = this.WriteNodeColumns(child, parentPath, run, table, num);
		}
		return num;
	}
	/// <summary>
	/// An entry with a non-empty name that is not content names the column and labels it with the
	/// node path, a separator and the name. Otherwise the last path segment names the column and
	/// the node path alone is the label.
	/// </summary>
	private static Cell BindColumn(ContentRun run, Cell column, string nodePath, CategoryEntry entry)
	{
		string text;
		string text2;
		if (entry != null && entry.Name.Length > 0 && !entry.IsContent)
		{
			text = entry.Name;
			text2 = nodePath + StringPool.Lookup(-187856270) + entry.Name;
		}
		else
		{
			text = nodePath.Substring(nodePath.LastIndexOf('/') + 1);
			text2 = nodePath;
		}
		column.SetGroupName(text);
		column.SetComment(new RowInfo());
		column.GetComment().SetIndex(run.GetMapIndex());
		// Typed ownership is set only when the entry's DataType equals the pooled string; a null
		// entry or null DataType gives Plain.
		if (entry != null && entry.DataType != null && entry.DataType == StringPool.Lookup(-187856315))
		{
			column.GetComment().SetOwner(ElementOwner.Typed);
		}
		else
		{
			column.GetComment().SetOwner(ElementOwner.Plain);
		}
		column.GetComment().SetLabel(text2);
		return column;
	}
	/// <summary>
	/// Skips single mapped-cell areas and returns the first table whose area starts on row and ends
	/// at column, or null if none does.
	/// </summary>
	private Table FindTableEndingAt(ArrayList bindings, int row, int column)
	{
		foreach (CellAreaBinding item in bindings)
		{
			if (!item.HasNoContext() && item.GetCellArea().FirstRow == row && item.GetCellArea().LastColumn == column)
			{
				return item.GetSheetContext();
			}
		}
		return null;
	}
	private Table FindTableStartingAt(ArrayList bindings, int row, int column)
	{
		foreach (CellAreaBinding item in bindings)
		{
			if (!item.HasNoContext() && item.GetCellArea().FirstRow == row && item.GetCellArea().FirstColumn == column)
			{
				return item.GetSheetContext();
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the highest column index a range may reach: 16383 when IsLegacyCompatibility is
	/// true, 255 otherwise.
	/// </summary>
	private static int GetMaxColumn(Workbook book)
	{
		Workbook workbook = book;
		return workbook.IsLegacyCompatibility() ? 16383 : 255;
	}
	/// <summary>
	/// Follows the same traversal order as WriteNodeColumns and CountItems, but each column becomes
	/// a standalone mapped-cell record at currentRow and the advancing currentColumn.
	/// </summary>
	private void WriteMappedCells(TreeNode4 node, string parentPath, ContentRun run)
	{
		parentPath = parentPath + StringPool.Lookup(-187744852) + node.name;
		if (node.attributes.Count == 0 && node.subNodes.Count == 0)
		{
			this.AddMappedCell(run, parentPath, (CategoryEntry)null);
			this.currentColumn++;
		}
		foreach (CategoryEntry entry in node.attributes)
		{
			this.AddMappedCell(run, parentPath, entry);
			this.currentColumn++;
		}
		foreach (TreeNode4 child in node.subNodes)
		{
			this.WriteMappedCells(child, parentPath, run);
		}
	}
	/// <summary>
	/// Adds an object record at the current cell, with a sub-record of kind 1 that carries the
	/// name, map index, label and ownership. The map id is 0 when the run has no map info. Unlike
	/// BindColumn, an entry with an empty name still names the cell after the entry.
	/// </summary>
	private ObjectRecord AddMappedCell(ContentRun run, string nodePath, CategoryEntry entry)
	{
		int index = sheet.GetObjects().Add();
		ObjectRecord record = sheet.GetObjects()[index];
		record.SetCellIndex(DateConverter3.ToCellIndex(this.currentRow, this.currentColumn));
		if (run.GetMapInfo() != null)
		{
			record.SetMapId(run.GetMapInfo().GetId());
		}
		else
		{
			record.SetMapId(0);
		}
		ObjectSubRecord subRecord = new ObjectSubRecord();
		record.SetSubRecord(subRecord);
		subRecord.SetKind(1);
		string value;
		string value2;
		if (entry != null && !entry.IsContent)
		{
			value2 = nodePath + StringPool.Lookup(-187856270) + entry.Name;
			value = entry.Name;
		}
		else
		{
			value = nodePath.Substring(nodePath.LastIndexOf('/') + 1);
			value2 = nodePath;
		}
		subRecord.SetName(value);
		RowInfo rowInfo = new RowInfo();
		subRecord.SetRowInfo(rowInfo);
		rowInfo.SetIndex(run.GetMapIndex());
		rowInfo.SetLabel(value2);
		if (entry != null && entry.DataType != null && entry.DataType == StringPool.Lookup(-187856315))
		{
			rowInfo.SetOwner(ElementOwner.Typed);
		}
		else
		{
			rowInfo.SetOwner(ElementOwner.Plain);
		}
		return record;
	}
	private bool HasShownMarker(TreeNode4 node)
	{
		if (node.showMarker)
		{
			return true;
		}
		foreach (TreeNode4 child in node.subNodes)
		{
			if (this.HasShownMarker(child))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Mapped cells with row info become one-cell areas with a null table. Each table becomes an
	/// area over its full extent that carries the table. FindTable and the neighbour searches read
	/// these areas.
	/// </summary>
	private ArrayList CollectBindings()
	{
		ArrayList arrayList = new ArrayList();
		foreach (ObjectRecord record in sheet.GetObjects())
		{
			if (record.GetSubRecord() != null)
			{
				if (record.GetSubRecord().GetRowInfo() != null)
				{
					int row;
					int column;
					DateConverter3.FromCellIndex(record.GetCellIndex(), out row, out column);
					CellAreaBinding value = new CellAreaBinding(row, column, row, column, null);
					arrayList.Add(value);
				}
			}
		}
		foreach (Table table in sheet.GetTables())
		{
			CellAreaBinding value2 = new CellAreaBinding(table.GetFirstRow(), table.GetFirstColumn(), table.GetLastRow(), table.GetLastColumn(), table);
			arrayList.Add(value2);
		}
		return arrayList;
	}
	/// <summary>
	/// Returns the table of the first area overlapping range, or null if none overlaps. Throws
	/// ArgumentException when the overlap is a single mapped cell, when range starts above or left
	/// of the area, or when the table is bound to a different map index. It also throws when any
	/// overlapped column of a bound table already has a comment.
	/// </summary>
	private static Table FindTable(ArrayList bindings, CellRange6 range, int mapIndex)
	{
		foreach (CellAreaBinding binding in bindings)
		{
			if (binding.MatchesArea(range))
			{
				if (binding.HasNoContext())
				{
					throw new ArgumentException(StringPool.Lookup(-187942841));
				}
				if (range.FirstRow < binding.GetCellArea().FirstRow || range.FirstColumn < binding.GetCellArea().FirstColumn)
				{
					throw new ArgumentException(StringPool.Lookup(-187942863));
				}
				Table table = binding.GetSheetContext();
				int num = table.GetFirstKey();
				if (num != -1 && num != mapIndex)
				{
					throw new ArgumentException(StringPool.Lookup(-187942673));
				}
				// Only columns inside both the range and the table are checked; for example, range
				// 4–9 on a table ending at column 6 checks columns 4–6.
				if (num != -1)
				{
					int num2 = Math.Min(range.LastColumn, table.GetLastColumn());
					for (int i = range.FirstColumn; i <= num2; i++)
					{
						if (table.GetColumns()[i - table.GetFirstColumn()].GetComment() != null)
						{
							throw new ArgumentException(StringPool.Lookup(-187942841));
						}
					}
				}
				return table;
			}
		}
		return null;
	}
	/// <summary>
	/// Throws ArgumentException if HasValue is true for the node or any descendant, or if any of
	/// their attributes is repeated. Only trees that pass reach the writers.
	/// </summary>
	private static void ValidateNode(TreeNode4 node, string parentPath)
	{
		parentPath = parentPath + StringPool.Lookup(-187744852) + node.name;
		if (node.HasValue())
		{
			throw new ArgumentException(StringPool.Lookup(-187942433) + parentPath + StringPool.Lookup(-187942488));
		}
		foreach (CategoryEntry entry in node.attributes)
		{
			if (entry.IsRepeated())
			{
				throw new ArgumentException(StringPool.Lookup(-187942433) + parentPath + StringPool.Lookup(-187744852) + entry.Name + StringPool.Lookup(-187942488));
			}
		}
		foreach (object obj in node.subNodes)
		{
			TreeNode4 child = (TreeNode4)obj;
			SheetTableWriter.ValidateNode(child, parentPath);
		}
	}
	/// <summary>
	/// Adds one for each leaf node (one with no attributes and no children) and one per attribute,
	/// recursing into child nodes.
	/// </summary>
	private void CountItems(TreeNode4 node, string parentPath)
	{
		parentPath = parentPath + StringPool.Lookup(-187744852) + node.name;
		if (node.attributes.Count == 0 && node.subNodes.Count == 0)
		{
			this.itemCount++;
		}
		foreach (object value in node.attributes)
		{
			CategoryEntry entry = (CategoryEntry)value;
			this.itemCount++;
		}
		foreach (object obj in node.subNodes)
		{
			TreeNode4 child = (TreeNode4)obj;
			this.CountItems(child, parentPath);
		}
	}
}
