/*
 * Copies a rectangular block of worksheet cells into a System.Data DataTable. ToDataTable first
 * builds the columns, choosing each column's type and optional header name from the cells, then
 * adds one DataRow per line of cells; FillDataTable instead appends rows to an existing table that
 * has enough columns. byColumns sets the orientation: when true each worksheet column becomes a
 * DataColumn, and when false each worksheet row does, so the data is transposed. With headers, the
 * first row (or first column) supplies the names and is skipped as data.
 */
using System;
using System.Collections;
using System.Data;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop;

internal sealed class CellRangeExporter
{
	private Worksheet worksheet;

	private int firstRow;

	private int firstColumn;

	private int rowCount;

	private int columnCount;

	internal CellRangeExporter(Worksheet worksheet, int firstRow, int firstColumn, int rowCount, int columnCount)
	{
		this.worksheet = worksheet;
		this.firstRow = firstRow;
		this.firstColumn = firstColumn;
		this.rowCount = rowCount;
		this.columnCount = columnCount;
		// Only negative starts or counts are rejected; zero counts give a table with no columns or
		// rows.
		if (!IsValid())
		{
			throw new ArgumentException(StringPool.Lookup(-187785625));
		}
	}

	internal DataTable ToDataTable(bool hasHeaders, bool byColumns)
	{
		DataTable dataTable = new DataTable();
		AddColumns(dataTable, hasHeaders, byColumns);
		AddRows(dataTable, hasHeaders, byColumns);
		return dataTable;
	}

	internal DataTable FillDataTable(DataTable table, bool byColumns)
	{
		// A null table, or one with too few columns, is replaced by a fresh table without headers,
		// so callers must use the return value.
		if (!CanFill(table, byColumns))
		{
			return ToDataTable(false, byColumns);
		}
		AddRows(table, false, byColumns);
		return table;
	}

	private bool IsValid()
	{
		if (firstRow < 0)
		{
			return false;
		}
		if (firstColumn < 0)
		{
			return false;
		}
		if (rowCount < 0)
		{
			return false;
		}
		if (columnCount < 0)
		{
			return false;
		}
		return true;
	}

	private bool CanFill(DataTable table, bool byColumns)
	{
		if (table == null)
		{
			return false;
		}
		if (!byColumns)
		{
			// When byColumns is false each worksheet row maps to a table column, so rowCount
			// columns are needed.
			if (table.Columns.Count < rowCount)
			{
				return false;
			}
		}
		else if (table.Columns.Count < columnCount)
		{
			return false;
		}
		return true;
	}

	private void AddColumns(DataTable table, bool hasHeaders, bool byColumns)
	{
		GridCell cell = null;
		int outerStart;
		int outerEnd;
		int innerStart;
		int innerEnd;
		// Example: firstRow 2, firstColumn 1, rowCount 3, columnCount 2, byColumns true with
		// headers: the columns come from worksheet columns 1 and 2, take their names from row 2
		// and their types from rows 3 and 4.
		if (hasHeaders)
		{
			if (byColumns)
			{
				outerStart = firstColumn;
				outerEnd = columnCount + firstColumn;
				innerStart = firstRow + 1;
				innerEnd = rowCount + firstRow;
			}
			else
			{
				outerStart = firstRow;
				outerEnd = rowCount + firstRow;
				innerStart = firstColumn + 1;
				innerEnd = columnCount + firstColumn;
			}
		}
		else if (byColumns)
		{
			outerStart = firstColumn;
			outerEnd = columnCount + firstColumn;
			innerStart = firstRow;
			innerEnd = rowCount + firstRow;
		}
		else
		{
			outerStart = firstRow;
			outerEnd = rowCount + firstRow;
			innerStart = firstColumn;
			innerEnd = columnCount + firstColumn;
		}
		for (int i = outerStart; i < outerEnd; i++)
		{
			DataColumn dataColumn = new DataColumn();
			object firstValue = null;
			ArrayList types = new ArrayList();
			for (int j = innerStart; j < innerEnd; j++)
			{
				// Cells are indexed [row, column], so the loop variables swap places when
				// byColumns is true.
				cell = ((!byColumns) ? worksheet.Cells[i, j] : worksheet.Cells[j, i]);
				if (firstValue == null && cell.Value != null)
				{
					firstValue = cell.Value;
					types.Add(cell.Value.GetType());
				}
				else if (firstValue != null && cell.Value != null && !types.Contains(cell.Value.GetType()))
				{
					types.Add(cell.Value.GetType());
				}
			}
			// Empty cells are ignored when collecting types. No values, or three or more distinct
			// types, fall back to a fixed type. A single type is used as it is. Two types map to
			// one chosen type only for one specific pair, and to the fallback otherwise.
			if (firstValue == null || types.Count > 2)
			{
				dataColumn.DataType = Type.GetType(StringPool.Lookup(-187785637));
			}
			else if (firstValue != null && types.Count == 1)
			{
				dataColumn.DataType = firstValue.GetType();
			}
			else if (firstValue != null && types.Count == 2)
			{
				if (types.Contains(Type.GetType(StringPool.Lookup(-187785673))) && types.Contains(Type.GetType(StringPool.Lookup(-187785728))))
				{
					dataColumn.DataType = Type.GetType(StringPool.Lookup(-187785728));
				}
				else
				{
					dataColumn.DataType = Type.GetType(StringPool.Lookup(-187785637));
				}
			}
			if (hasHeaders)
			{
				GridCell headerCell = null;
				headerCell = ((!byColumns) ? worksheet.Cells[i, firstColumn] : worksheet.Cells[firstRow, i]);
				if (headerCell != null && headerCell.Value != null)
				{
					string text = headerCell.Value.ToString();
					int suffix = 1;
					// Duplicate header names get a counter appended: a second "Total" becomes
					// "Total1" and a third becomes "Total2".
					while (table.Columns.Contains(text))
					{
						text = headerCell.Value.ToString() + suffix;
						suffix++;
					}
					dataColumn.ColumnName = text;
				}
			}
			table.Columns.Add(dataColumn);
		}
	}

	private void AddRows(DataTable table, bool hasHeaders, bool byColumns)
	{
		GridCell cell = null;
		int outerStart;
		int outerEnd;
		int innerStart;
		int innerEnd;
		if (hasHeaders)
		{
			if (byColumns)
			{
				outerStart = firstRow + 1;
				outerEnd = rowCount + firstRow;
				innerStart = firstColumn;
				innerEnd = columnCount + firstColumn;
			}
			else
			{
				outerStart = firstColumn + 1;
				outerEnd = columnCount + firstColumn;
				innerStart = firstRow;
				innerEnd = rowCount + firstRow;
			}
		}
		else if (byColumns)
		{
			outerStart = firstRow;
			outerEnd = rowCount + firstRow;
			innerStart = firstColumn;
			innerEnd = columnCount + firstColumn;
		}
		else
		{
			outerStart = firstColumn;
			outerEnd = columnCount + firstColumn;
			innerStart = firstRow;
			innerEnd = rowCount + firstRow;
		}
		for (int i = outerStart; i < outerEnd; i++)
		{
			DataRow dataRow = table.NewRow();
			for (int j = innerStart; j < innerEnd; j++)
			{
				cell = ((!byColumns) ? worksheet.Cells[j, i] : worksheet.Cells[i, j]);
				if (cell.Value != null)
				{
					// The DataRow index is the offset from innerStart, so cell j fills column j -
					// innerStart; an empty cell leaves its field at DBNull.
					dataRow[j - innerStart] = cell.Value;
				}
			}
			table.Rows.Add(dataRow);
		}
	}
}
