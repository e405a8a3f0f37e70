/// <summary>
/// Exposes one column of an inner cursor as a single-column cursor whose index is the row. It moves
/// by calling inner.Contains(row, column) and then reading the inner cursor's CurrentRow and
/// CurrentColumn, with currentRow as the only mutable state. The last row is taken from the inner
/// row count once, at construction, and Reset returns both cursors to the start.
/// </summary>
internal sealed class WindowedCursor : ForwardingNode
{
	private readonly int column;

	private readonly int lastRow;

	private int currentRow = -1;

	internal WindowedCursor(ICursor source, int columnIndex)
		: base(source)
	{
		column = columnIndex;
		lastRow = inner.RowCount() - 1;
	}

	protected override ICursor Wrap(ICursor source)
	{
		return new WindowedCursor(source, column);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int RowCount()
	{
		return lastRow + 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int ColumnCount()
	{
		return 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int CellCount()
	{
		return lastRow + 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentRow()
	{
		return currentRow;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentColumn()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentIndex()
	{
		return currentRow;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int LastColumn()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int FirstColumn()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int LastIndex()
	{
		return inner.LastRow();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int FirstIndex()
	{
		return inner.FirstRow();
	}

	/// <summary>
	/// The column argument is ignored; the wrapped column is always used.
	/// </summary>
	public override Cell2 GetValue(int row, int columnIndex)
	{
		return inner.GetValue(row, column);
	}

	/// <summary>
	/// Returns at once when the inner cursor already sits on this row and column. Otherwise it
	/// searches forward from index, so a true result may leave currentRow on a later row than
	/// index.
	/// </summary>
	public override bool IsValidIndex(int index)
	{
		if (index == currentRow && inner.Contains(index, column) && inner.CurrentRow() == index && inner.CurrentColumn() == column)
		{
			return true;
		}
		currentRow = index - 1;
		return MoveNext();
	}

	public override bool Contains(int row, int columnIndex)
	{
		return IsValidIndex(row);
	}

	public override void Reset()
	{
		currentRow = -1;
		inner.Reset();
	}

	/// <summary>
	/// Advances to the next row and asks the inner cursor for that cell. If the cell the inner
	/// cursor reports lies in a later column, the search moves to the following row and tries
	/// again, stopping at lastRow or when Contains returns false.
	/// </summary>
	public override bool MoveNext()
	{
		if (currentRow == lastRow)
		{
			return false;
		}
		currentRow++;
		if (inner.Contains(currentRow, column))
		{
			currentRow = inner.CurrentRow();
			if (inner.CurrentColumn() == column)
			{
				return true;
			}
			if (currentRow == lastRow)
			{
				return false;
			}
			do
			{
				// Only a hit past the wanted column moves to the next row. Otherwise the same row
				// is asked again, using the position the inner cursor reported.
				if (inner.CurrentColumn() > column)
				{
					currentRow++;
				}
				if (!inner.Contains(currentRow, column))
				{
					break;
				}
				currentRow = inner.CurrentRow();
				if (inner.CurrentColumn() == column)
				{
					return true;
				}
			}
			while (currentRow != lastRow);
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Cell2 Current()
	{
		return inner.Current();
	}

	public override ICursor Column(int index)
	{
		// Wraps the single value at the given row of the wrapped column, together with the inner
		// context.
		return new ScalarTensorWrapper(inner.GetValue(index, column), inner.Context());
	}

	public override ICursor GetRow(int index)
	{
		return this;
	}
}
