/*
 * Presents a rectangular window of a row-based cell source as an array value. Each requested
 * position is shifted by a row and column offset, and any position outside the source gets the
 * fixed default cell. Item reads, slicing, serialization through a buffer writer and cursor
 * creation all follow this shift-then-bounds-check path. Slices that touch at most one real row
 * are handed to single-row views, and slices that miss the source become default-filled slices.
 */
using System;
using System.Diagnostics;
using System.Text;

sealed class ArrayResult : ArrayType
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IReaderSource source;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Cell2 defaultValue;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int rowOffset;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int columnOffset;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int rowCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int columnCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int columnLimit;
	public ArrayResult(IReaderSource source, int rowOffset, int rowCount, int columnOffset, int columnCount, Cell2 defaultValue)
	{
		this.source = source;
		this.defaultValue = defaultValue;
		this.rowOffset = rowOffset;
		this.columnOffset = columnOffset;
		this.rowCount = rowCount;
		this.columnCount = columnCount;
		this.columnLimit = source.GetPosition();
	}
	public override int GetRowCount
	{
		get
		{
			return this.rowCount;
		}
	}
	public override int GetColumnCount
	{
		get
		{
			return this.columnCount;
		}
	}
	public override Cell2 GetBounds
	{
		get
		{
			return this.defaultValue;
		}
	}
	public override object Source
	{
		get
		{
			return this.source;
		}
	}
	/// <summary>
	/// Row and column are window coordinates. For example, with rowOffset -1, row 0 maps to source
	/// row -1 and yields the default, while row 1 reads source row 0. Columns are bounded by that
	/// row's own length, so short rows give defaults past their end.
	/// </summary>
	public override Cell2 GetItem(int row, int column)
	{
		row += this.rowOffset;
		if (row < 0 || row >= this.source.GetCount())
		{
			return this.defaultValue;
		}
		column += this.columnOffset;
		if (column < 0 || column >= this.source.SetCount(row))
		{
			return this.defaultValue;
		}
		return this.source.ReadAt(row, column);
	}
	public override ArrayType GetSubArray(int row, int rows, int column, int columns)
	{
		// Asking for the whole window returns this instance without allocating.
		if (row == 0 && column == 0 && columns == this.columnCount && rows == this.rowCount)
		{
			return this;
		}
		row += this.rowOffset;
		// A slice lies entirely above row 0 when row + rows <= 0 (e.g. row -3, rows 3), or it may
		// start past the last source row; either way every cell would be the default.
		if (row + rows <= 0 || row >= this.source.GetCount())
		{
			return new SliceReference(this.defaultValue, rows, columns);
		}
		column += this.columnOffset;
		if (column + columns <= 0 || column >= this.columnLimit)
		{
			return new SliceReference(this.defaultValue, rows, columns);
		}
		// A one-row slice reads straight from that row's value array; a missing array, or one
		// shorter than the start column, makes the whole slice default.
		if (rows == 1)
		{
			IValueArray values = this.source.GetReader(row);
			if (values == null || column >= values.rhf())
			{
				return new SliceReference(this.defaultValue, rows, columns);
			}
			return new Alternation(values, false, column, columns, 0, 1, this.defaultValue);
		}
		else if (row == this.source.GetCount() - 1)
		{
			// Starting on the source's last row, only the slice's first row can hold data, so the
			// view is built over that single row's values.
			IValueArray lastValues = this.source.GetReader(row);
			if (lastValues == null || column >= lastValues.rhf())
			{
				return new SliceReference(this.defaultValue, rows, columns);
			}
			return new Alternation(lastValues, false, column, columns, 0, rows, this.defaultValue);
		}
		else
		{
			// Here the slice starts above row 0 and ends exactly on it, e.g. row -2, rows 3: only
			// its last row, index rows - 1 = 2, maps to source row 0.
			if (row + rows == 1)
			{
				IValueArray firstValues = this.source.GetReader(0);
				if (firstValues == null || column >= firstValues.rhf())
				{
					return new SliceReference(this.defaultValue, rows, columns);
				}
				return new Alternation(firstValues, false, column, columns, rows - 1, rows, this.defaultValue);
			}
			return new ArrayResult(this.source, row, rows, column, columns, this.defaultValue);
		}
	}
	/// <summary>
	/// These accessors pass coordinates to the source without adding the window offsets, so callers
	/// must supply source coordinates.
	/// </summary>
	internal override Cell2 GetItemAt(int row, int column)
	{
		return this.source.ReadAt(row, column);
	}
	internal override Expression2 GetItemFormat(int row, int column, EvalContext2 context)
	{
		return this.source.ReadWith(row, column, context);
	}
	internal override object GetItemValue(int row, int column, EvalContext context)
	{
		return this.source.ReadValue(row, column, context);
	}
	internal override void WriteItem(int row, int column, StringBuilder builder, FormatOptions2 options)
	{
		this.source.ReadText(row, column, builder, options);
	}
	protected override object ResolveItem(IBufferWriter writer)
	{
		// Output is the row count, then default rows for a negative rowOffset, one entry per
		// source row inside the window, and default rows for any part past the source's end.
		writer.WriteByte(this.rowCount);
		if (this.rowOffset < 0)
		{
			writer.FillRange(0, -this.rowOffset, this.columnCount);
		}
		int row = this.rowOffset < 0 ? 0 : this.rowOffset;
		int rowEnd = Math.Min(this.source.GetCount(), this.rowCount + this.rowOffset);
		while (row < rowEnd)
		{
			int length = this.source.SetCount(row);
			// A source row that ends before the window's first column contributes only defaults.
			if (this.columnOffset >= length)
			{
				writer.Copy(row - this.rowOffset, this.columnCount);
			}
			else
			{
				writer.WriteInt(row, this.columnCount);
				if (this.columnOffset < 0)
				{
					writer.Fill(0, -this.columnOffset);
				}
				int column = this.columnOffset < 0 ? 0 : this.columnOffset;
				int columnEnd = Math.Min(length, this.columnCount + this.columnOffset);
				while (column < columnEnd)
				{
					writer.WriteRange(column - this.columnOffset, row, column);
					column++;
				}
				// Moves columnEnd back to window coordinates so padding starts after the last real
				// cell; e.g. columnOffset 2, columnCount 5 and a row of length 4 copy window
				// columns 0-1 and pad 2-4.
				columnEnd -= this.columnOffset;
				if (columnEnd < this.columnCount)
				{
					writer.Fill(columnEnd, this.columnCount);
				}
			}
			row++;
		}
		// Example: rowOffset -1, rowCount 3 and a one-row source pad window row 0, place source
		// row 0 at window row 1, and leave rowEnd 2 so window row 2 is padded.
		rowEnd -= this.rowOffset;
		if (rowEnd < this.rowCount)
		{
			writer.FillRange(rowEnd, this.rowCount, this.columnCount);
		}
		return writer.ReadValue();
	}
	public override Result GetAccessKind(EvalContext context, CellFlags flags)
	{
		// Multi-cell windows report ELG unless the caller passes KRB; single cells report ELF.
		if (flags != CellFlags.KRB && (this.rowCount > 1 || this.columnCount > 1))
		{
			return Result.ELG;
		}
		return Result.ELF;
	}
	public override Cell2 Lookup(EvalContext context)
	{
		// Only the window's top-left cell is consulted; a negative offset puts that corner outside
		// the source.
		if (this.rowOffset < 0 || this.columnOffset < 0)
		{
			return this.defaultValue;
		}
		if (this.rowOffset >= this.source.GetCount() || this.columnOffset >= this.source.SetCount(this.rowOffset))
		{
			return this.defaultValue;
		}
		Cell2 cell = this.source.ReadAt(this.rowOffset, this.columnOffset);
		if (cell == null)
		{
			// A stored null becomes the shared ArgumentSentinels instance rather than being
			// returned as null.
			return ArgumentSentinels.Instance;
		}
		return cell.pvj(context);
	}
	public override ICursor CreateReference(EvalContext context, CellFlags flags)
	{
		if (context.IsCalculated && flags == CellFlags.KRB)
		{
			return new ScalarTensorWrapper(this);
		}
		// A single-row window is served from that row's value array; a row outside the source gets
		// an empty 1 by columnCount view.
		if (this.rowCount == 1)
		{
			if (this.rowOffset < 0 || this.rowOffset >= this.source.GetCount())
			{
				return new EmptyView(this.defaultValue, ValueKind4.Array, 1, this.columnCount);
			}
			return new ArrayCell(this.source.GetReader(this.rowOffset), false, this.columnOffset, this.columnCount, ValueKind4.Array, this.defaultValue, 0, false, false);
		}
		else
		{
			int[] indexes = null;
			return new ArrayCursor(this.source, this.rowOffset, this.columnOffset, indexes, this.rowCount, this.columnCount, ValueKind4.Array, this.defaultValue, 0, 0, false, false, this.columnCount, false);
		}
	}
	public override bool IsScalar(EvalContext context)
	{
		return this.rowCount == 1 && this.columnCount == 1;
	}
	public override bool IsSingleRow(EvalContext context)
	{
		return this.rowCount == 1;
	}
	public override bool IsSingleColumn(EvalContext context)
	{
		return this.columnCount == 1;
	}
	public override long GetLength(EvalContext context, CellFlags flags)
	{
		if (context.IsCalculated && flags == CellFlags.KRB)
		{
			return 4294967297L;
		}
		return Calculator.Combine(this.rowCount, this.columnCount);
	}
	public override Cell2 GetElementAt(int[] indexes, EvalContext context, bool flag)
	{
		int row = indexes[0];
		int column = indexes[1];
		// Negative indexes count back from the end, so with rowCount 3 an index of -1 becomes row
		// 2.
		if (row < 0)
		{
			row += this.rowCount;
		}
		if (column < 0)
		{
			column += this.columnCount;
		}
		// The window's shape is written back into indexes before the range check, so callers get
		// it even when NotAvailable is returned.
		indexes[0] = this.rowCount;
		indexes[1] = this.columnCount;
		if (row < 0 || row >= this.rowCount || column < 0 || column >= this.columnCount)
		{
			return ErrorValue.NotAvailable;
		}
		row += this.rowOffset;
		if (row < 0 || row >= this.source.GetCount())
		{
			return this.defaultValue;
		}
		column += this.columnOffset;
		if (column < 0 || column >= this.source.SetCount(row))
		{
			return this.defaultValue;
		}
		return this.source.ReadAt(row, column);
	}
	public override bool IsSameAs(Cell2 value)
	{
		// Values whose ped() is nonzero, or that are not windows, never match.
		if (value.ped() != 0 || !(value is ArrayResult))
		{
			return false;
		}
		ArrayResult other = (ArrayResult)value;
		return this.rowCount == other.rowCount && this.rowOffset == other.rowOffset && this.columnCount == other.columnCount && this.columnOffset == other.columnOffset && this.source.Equals(other.source) && this.defaultValue.ped(other.defaultValue);
	}
	public override Cell2 ResolveSelf(Cell2 value)
	{
		if (this.IsSameAs(value))
		{
			return this;
		}
		return null;
	}
}
