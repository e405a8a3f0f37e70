/*
 * Exposes a cursor over grid cells as an ArrayType. Counts, items and formatting are read straight
 * from the cursor, and sub-arrays become new views over narrowed cursors or single-cell
 * SliceReferences. ResolveItem streams the cursor's cells into a buffer writer row by row and
 * fills the gaps between the cells the cursor yields. The indexing helpers accept negative
 * positions counted from the end and report a dimension back through the indexes array.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class GridMatrixView : ArrayType
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ICursor cursor;

	public GridMatrixView(ICursor cursor)
	{
		this.cursor = cursor;
	}

	[SpecialName]
	public override int GetRowCount()
	{
		return cursor.RowCount();
	}

	[SpecialName]
	public override int GetColumnCount()
	{
		return cursor.ColumnCount();
	}

	[SpecialName]
	public override Cell2 GetBounds()
	{
		return cursor.MinValue();
	}

	[SpecialName]
	public override object Source()
	{
		return cursor;
	}

	public override Cell2 GetItem(int row, int column)
	{
		return cursor.GetValue(row, column);
	}

	public override ArrayType GetSubArray(int firstRow, int rowCount, int firstColumn, int columnCount)
	{
		// Asking for the full extent returns this view itself instead of building a narrower
		// cursor.
		if (firstRow == 0 && rowCount == cursor.RowCount() && firstColumn == 0 && columnCount == cursor.ColumnCount())
		{
			return this;
		}
		// A window lying wholly outside the cursor's rows or columns yields a rowCount by
		// columnCount SliceReference of the cursor's MinValue; for example, firstRow 10 against
		// LastRow 5 takes this path.
		if (firstRow + rowCount <= cursor.FirstRow() || firstRow > cursor.LastRow() || firstColumn + columnCount <= cursor.FirstColumn() || firstColumn > cursor.LastColumn())
		{
			return new SliceReference(cursor.MinValue(), rowCount, columnCount);
		}
		// A single row becomes a 1×1 SliceReference when it holds one cell and a row slice
		// otherwise. A single column uses Squeeze, with the column passed before the row range.
		if (rowCount == 1)
		{
			if (columnCount == 1)
			{
				return new SliceReference(cursor.GetValue(firstRow, firstColumn), 1, 1);
			}
			return new GridMatrixView(cursor.Slice(firstRow, firstColumn, columnCount));
		}
		if (columnCount == 1)
		{
			return new GridMatrixView(cursor.Squeeze(firstColumn, firstRow, rowCount));
		}
		return new GridMatrixView(cursor.lfq(firstRow, firstColumn, rowCount, columnCount));
	}

	internal override Cell2 GetItemAt(int row, int column)
	{
		return cursor.GetValue(row, column);
	}

	internal override Expression2 GetItemFormat(int row, int column, EvalContext2 context)
	{
		return cursor.GetValue(row, column).ped(context);
	}

	internal override object GetItemValue(int row, int column, EvalContext context)
	{
		return cursor.GetValue(row, column).ped(context);
	}

	internal override void WriteItem(int row, int column, StringBuilder builder, FormatOptions2 options)
	{
		cursor.GetValue(row, column).ped(builder, options);
	}

	protected override object ResolveItem(IBufferWriter writer)
	{
		// The row count is written first. After that, row and column track the next position to
		// emit, so the cells the cursor skips can be filled.
		writer.WriteByte(cursor.RowCount());
		int columnCount = cursor.ColumnCount();
		int row = 0;
		int column = 0;
		cursor.Reset();
		while (cursor.MoveNext())
		{
			int currentRow = cursor.CurrentRow();
			int currentColumn = cursor.CurrentColumn();
			// When the cursor jumps to a later row, the open row is padded to columnCount and the
			// skipped rows are filled. For example, at row 0, column 2 of 4, with the next cell on
			// row 3, Fill(2, 4) closes row 0 and FillRange(1, 3, 4) covers rows 1 and 2.
			if (row < currentRow)
			{
				if (column > 0)
				{
					writer.Fill(column, columnCount);
					row++;
					if (row < currentRow)
					{
						writer.FillRange(row, currentRow, columnCount);
						row = currentRow;
					}
				}
				else
				{
					writer.FillRange(row, currentRow, columnCount);
					row = currentRow;
				}
				column = 0;
			}
			// Each row's output begins with WriteInt of the row and the column count.
			if (column == 0)
			{
				writer.WriteInt(currentRow, columnCount);
			}
			if (column < currentColumn)
			{
				writer.Fill(column, currentColumn);
				column = currentColumn;
			}
			writer.WriteObject(column, cursor.Current());
			column++;
			if (column == columnCount)
			{
				row++;
				column = 0;
			}
		}
		// After the last cell, the open row and any trailing rows are padded, so the output spans
		// every row of the cursor.
		if (row < cursor.RowCount())
		{
			if (column > 0)
			{
				writer.Fill(column, columnCount);
				row++;
				if (row < cursor.RowCount())
				{
					writer.FillRange(row, cursor.RowCount(), columnCount);
				}
			}
			else
			{
				writer.FillRange(row, cursor.RowCount(), columnCount);
			}
		}
		return writer.ReadValue();
	}

	public override Result Classify(EvalContext context, CellFlags flags)
	{
		if (flags != CellFlags.Array && !cursor.IsSingleCell())
		{
			return Result.Failure;
		}
		return Result.Success;
	}

	public override Cell2 Measure(EvalContext context)
	{
		return cursor.GetValue(0, 0).pvj(context);
	}

	public override ICursor Navigate(EvalContext context, CellFlags flags)
	{
		if (context.akpy && flags == CellFlags.Array)
		{
			return new ScalarTensorWrapper(this);
		}
		return cursor.Slice(context);
	}

	public override bool IsBlank(EvalContext context)
	{
		return cursor.IsSingleCell();
	}

	public override bool IsFlat(EvalContext context)
	{
		return cursor.IsRowWise();
	}

	public override bool IsTall(EvalContext context)
	{
		return cursor.IsColumnWise();
	}

	public override long Weight(EvalContext context, CellFlags flags)
	{
		// With akpy set and Array flags a fixed value is returned; otherwise Calculator.arol
		// combines the row and column counts.
		if (context.akpy && flags == CellFlags.Array)
		{
			return 4294967297L;
		}
		return Calculator.arol(cursor.RowCount(), cursor.ColumnCount());
	}

	public override Cell2 Crop(int[] indexes, EvalContext context, bool flag)
	{
		// The requested position is read first, then indexes is overwritten with the dimensions
		// for the caller. Negative positions count from the end; for example, row -1 with 5 rows
		// becomes 4.
		int row = indexes[0];
		int column = indexes[1];
		indexes[0] = cursor.RowCount();
		indexes[1] = cursor.ColumnCount();
		if (row < 0)
		{
			row += indexes[0];
		}
		if (column < 0)
		{
			column += indexes[1];
		}
		return cursor.GetValue(row, column);
	}

	public override Cell2 GetNextIndex(int[] indexes, EvalContext context)
	{
		// A one-row cursor returns the whole view and reports 1. Otherwise a column-wise cursor
		// gives one evaluated cell, and any other cursor gives a view over Column(index).
		if (cursor.RowCount() == 1)
		{
			indexes[0] = 1;
			return this;
		}
		int index = indexes[0];
		indexes[0] = cursor.RowCount();
		if (index < 0)
		{
			index += indexes[0];
		}
		if (cursor.IsColumnWise())
		{
			return new SliceReference(cursor.Evaluate(index), 1, 1);
		}
		return new GridMatrixView(cursor.Column(index));
	}

	public override Cell2 GetPreviousIndex(int[] indexes, EvalContext context)
	{
		// Mirrors GetNextIndex over columns, using Evaluate for row-wise cursors and GetRow
		// otherwise.
		if (cursor.ColumnCount() == 1)
		{
			indexes[0] = 1;
			return this;
		}
		int index = indexes[0];
		indexes[0] = cursor.ColumnCount();
		if (index < 0)
		{
			index += indexes[0];
		}
		if (cursor.IsRowWise())
		{
			return new SliceReference(cursor.Evaluate(index), 1, 1);
		}
		return new GridMatrixView(cursor.GetRow(index));
	}

	public override bool SameAs(Cell2 other)
	{
		return Source() == other.pee();
	}

	public override Cell2 Filter(Cell2 other)
	{
		// Returns this view only when SameAs matches other's pee() against this cursor, and null
		// otherwise.
		if (SameAs(other))
		{
			return this;
		}
		return null;
	}
}
