/*
 * Exposes a worksheet's cell range as a table for the range base class. Labels come from the sheet
 * name and index, and the default bounds follow the sheet's data extent. Each column's type is
 * inferred from the cell types across a row span. Values come back as display text for text
 * columns; otherwise they are typed values, with ints widened to double and dates converted. Every
 * cell read goes through GetCell, which sends merged cells to ThrowIfMerged.
 */
using System;
using Aspose.Cells;

internal sealed class WorksheetTable : DocumentTableRangeBase
{
	internal WorksheetTable(Worksheet worksheet, int index, IRangeBounds range) : base(index, range)
	{
		// The worksheet is assigned before ResolveRange, so any override reached from it finds the
		// field set.
		this.worksheet = worksheet;
		this.ResolveRange();
	}

	internal override string GetHeaderLabel()
	{
		return this.worksheet.Name;
	}

	internal override string GetColumnLabel()
	{
		// The index is zero-based, so table 0 is labeled "Sheet1".
		int sheetNumber = this.GetTableIndex() + 1;
		return "Sheet" + sheetNumber.ToString();
	}

	protected override CellFlags GetColumnFlags(int i, int j, int k)
	{
		CellFlags flags = 0;
		for (int l = i; l <= j; l++)
		{
			CellFlags cellFlags = this.GetCellFlags(l, k);
			// Matching types keep the column type, and a mismatch collapses it to Text; e.g.
			// Number then Number stays Number, while Number then Boolean becomes Text.
			if (cellFlags == CellFlags.Empty || (flags & CellFlags.TypeMask) == 0)
			{
				flags |= cellFlags;
			}
			else if ((flags & CellFlags.TypeMask) != cellFlags)
			{
				flags &= ~CellFlags.TypeMask;
				flags |= CellFlags.Text;
			}
		}
		// A column with no type bit set defaults to Text.
		if ((flags & CellFlags.TypeMask) == 0)
		{
			flags |= CellFlags.Text;
		}
		return flags;
	}

	private CellFlags GetCellFlags(int row, int column)
	{
		CellValueType type = this.GetCell(row, column).Type;
		switch (type)
		{
		case CellValueType.IsNull:
		case CellValueType.IsError:
		case CellValueType.IsUnknown:
			return CellFlags.Empty;
		case CellValueType.IsNumeric:
			return CellFlags.Number;
		case CellValueType.IsDateTime:
			return CellFlags.DateTime;
		case CellValueType.IsString:
			return CellFlags.Text;
		case CellValueType.IsBool:
			return CellFlags.Boolean;
		}
		// Any other cell value type throws.
		throw new InvalidOperationException();
	}

	protected override string GetCellText(int i, int j)
	{
		Cell cell = this.GetCell(i, j);
		return cell.DisplayStringValue;
	}

	protected override string GetColumnName(int i)
	{
		return ColumnNames.axmc(i);
	}

	protected override object GetCellKind(int i, int j, CellFlags k)
	{
		Cell cell = this.GetCell(i, j);
		CellValueType cellValueType = cell.Type;
		// Null, error and unknown cells read as null, just as GetCellFlags maps them to Empty.
		if (cellValueType == CellValueType.IsNull || cellValueType == CellValueType.IsError || cellValueType == CellValueType.IsUnknown)
		{
			return null;
		}
		// Text columns return display strings even for numeric or date cells, which matches the
		// collapse to Text above.
		if ((k & CellFlags.Text) != 0)
		{
			return cell.DisplayStringValue;
		}
		object obj = cell.Value;
		// Int values are widened, so 3 becomes 3.0.
		if (cellValueType == CellValueType.IsNumeric && obj is int)
		{
			obj = (double)((int)obj);
		}
		if (cellValueType == CellValueType.IsDateTime)
		{
			obj = MarkupDetector.brsj(obj);
		}
		return obj;
	}

	private Cell GetCell(int row, int column)
	{
		Cell cell = this.worksheet.Cells[row, column];
		if (cell.IsMerged)
		{
			this.ThrowIfMerged();
		}
		return cell;
	}

	protected override int DefaultFirstRow()
	{
		return this.worksheet.Cells.MinDataRow;
	}

	protected override int DefaultLastRow()
	{
		return this.worksheet.Cells.MaxDataRow;
	}

	protected override int DefaultFirstColumn()
	{
		return this.worksheet.Cells.MinDataColumn;
	}

	protected override int DefaultLastColumn()
	{
		return this.worksheet.Cells.MaxDataColumn;
	}

	private readonly Worksheet worksheet;
}
