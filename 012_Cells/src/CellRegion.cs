/*
 * Presents a rectangular window over a sorted array of flat keys, each key being row * SourceWidth
 * + column of a larger grid, and answers msj for a window cell holding a key and msi otherwise.
 * The constructor and Recalculate pass FillSpanBounds' eight-slot result to ApplyBounds, which
 * fixes the key range mso..msp and the window's occupied bounding box. Lookups reject cells
 * outside that box first and then binary-search only that range. Enumeration moves msq through the
 * range after Reset or TryFindCell, skipping keys outside the window's columns unless it spans
 * whole rows. Sub-windows pass the same keys with added offsets, and ApplyAnchor shifts the
 * offsets and recomputes the bounds.
 */
using System;

internal partial class CellRegion : lw
{
	protected readonly int SourceHeight;

	/// <summary>
	/// Width of the whole grid: a key divided by it gives the source row, and the remainder gives
	/// the source column.
	/// </summary>
	protected readonly int SourceWidth;

	protected readonly int ResultHeight;

	/// <summary>
	/// Window size; a flat window index is row * ResultWidth + column.
	/// </summary>
	protected readonly int ResultWidth;

	/// <summary>
	/// Top-left of the window in source coordinates; ApplyAnchor can move these, so they are not
	/// readonly.
	/// </summary>
	protected int RowOffset;

	protected int ColumnOffset;

	/// <summary>
	/// Last anchor position applied; -1 means the window does not follow the anchor on that axis.
	/// </summary>
	protected int RowAnchor;

	protected int ColumnAnchor;

	/// <summary>
	/// RowOffset * SourceWidth when the window is as wide as the source, so key minus this is the
	/// window index and no column check is needed; -1 otherwise.
	/// </summary>
	protected int FullRowStart;

	/// <summary>
	/// Occupied bounds in window coordinates, filled from FillSpanBounds; all stay -1 when no key
	/// lies in the window.
	/// </summary>
	protected int FirstIndex = -1;

	protected int LastIndex = -1;

	protected int FirstRow = -1;

	protected int LastRow = -1;

	protected int FirstColumn = -1;

	protected int LastColumn = -1;

	protected CellRegion(Cell2 emptyValue, Cell2 presentValue, ValueKind4 kind, int[] keys, int sourceHeight, int sourceWidth, int rowOffset, int columnOffset, int resultHeight, int resultWidth, int rowAnchor, int columnAnchor, bool transposed, int[] bounds)
			: base(emptyValue, presentValue, kind, keys, transposed)
	{
		// These must be assigned before ApplyBounds, which reads them to derive FullRowStart.
		SourceHeight = sourceHeight;
		SourceWidth = sourceWidth;
		RowOffset = rowOffset;
		ColumnOffset = columnOffset;
		ResultHeight = resultHeight;
		ResultWidth = resultWidth;
		RowAnchor = rowAnchor;
		ColumnAnchor = columnAnchor;
		ApplyBounds(bounds);
	}

	protected virtual void Recalculate()
	{
		// Rescans the keys for the current offsets; ApplyAnchor calls this after moving them.
		ApplyBounds(ComputeSpanBounds(msl, SourceWidth, RowOffset, ColumnOffset, ResultHeight, ResultWidth));
	}

	protected virtual void ApplyBounds(int[] bounds)
	{
		FullRowStart = ResultWidth == SourceWidth ? RowOffset * SourceWidth : -1;
		// Slots 0 and 1 are the half-open range of key positions that searches and the cursor are
		// limited to.
		mso = bounds[0];
		msp = bounds[1];
		FirstRow = bounds[2];
		FirstColumn = bounds[3];
		LastRow = bounds[4];
		LastColumn = bounds[5];
		FirstIndex = bounds[6];
		LastIndex = bounds[7];
	}

	protected virtual CellRegion CreateWindow(int relativeRow, int relativeColumn, int rowCount, int columnCount)
	{
		// Offsets are relative to this window and the anchors are kept, so nested windows still
		// map to source keys.
		return new CellRegion(msi, msj, msk, msl, SourceHeight, SourceWidth, RowOffset + relativeRow, ColumnOffset + relativeColumn, rowCount, columnCount, RowAnchor, ColumnAnchor, msm);
	}

	public override ICursor CloneView()
	{
		return new CellRegion(msi, msj, msk, msl, SourceHeight, SourceWidth, RowOffset, ColumnOffset, ResultHeight, ResultWidth, RowAnchor, ColumnAnchor, msm);
	}

	public override ICursor Remap(EvalContext context)
	{
		return new CellRegion(msi, msj, msk, msl, SourceHeight, SourceWidth, RowOffset, ColumnOffset, ResultHeight, ResultWidth, RowAnchor, ColumnAnchor, msm);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Height()
	{
		return ResultHeight;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int Width()
	{
		return ResultWidth;
	}

	public override Cell2 GetValue(int row, int column)
	{
		// No key can match outside the bounding box, which also rejects every cell of an empty
		// window, whose bounds are all -1.
		if (row > LastRow || row < FirstRow || column > LastColumn || column < FirstColumn)
		{
			return msi;
		}
		// A one-cell box means a single key, and the check above already placed the cell on it.
		if (FirstRow == LastRow && FirstColumn == LastColumn)
		{
			return msj;
		}
		// Cells before the first or after the last key in reading order are absent even inside the
		// box.
		int num = row * ResultWidth + column;
		if (num > LastIndex || num < FirstIndex)
		{
			return msi;
		}
		// Example: SourceWidth 10, offsets (1, 2), window cell (0, 1) searches for key (0 + 1) *
		// 10 + 1 + 2 = 13.
		if (Array.BinarySearch(msl, mso, msp - mso, (row + RowOffset) * SourceWidth + column + ColumnOffset) <= -1)
		{
			return msi;
		}
		return msj;
	}

	public override Cell2 GetValueByIndex(int index)
	{
		if (index > LastIndex || index < FirstIndex)
		{
			return msi;
		}
		if (FirstIndex == LastIndex)
		{
			return msj;
		}
		// index / ResultWidth and index % ResultWidth recover the window row and column.
		if (Array.BinarySearch(msl, mso, msp - mso, (index / ResultWidth + RowOffset) * SourceWidth + index % ResultWidth + ColumnOffset) <= -1)
		{
			return msi;
		}
		return msj;
	}

	/// <summary>
	/// Points msq at the first key at or after (row, column) in reading order and returns whether
	/// one exists; callers then read CurrentRow, CurrentColumn or CurrentIndex, or continue with
	/// MoveNext.
	/// </summary>
	public override bool TryFindCell(int row, int column)
	{
		if (row > LastRow)
		{
			return false;
		}
		if (row < FirstRow)
		{
			msq = mso;
			return true;
		}
		int num = row * ResultWidth + column;
		if (num > LastIndex)
		{
			return false;
		}
		if (num <= FirstIndex)
		{
			msq = mso;
			return true;
		}
		msq = Array.BinarySearch(msl, mso, msp - mso, (row + RowOffset) * SourceWidth + column + ColumnOffset);
		if (msq > -1)
		{
			return true;
		}
		// A miss returns the complement of the insertion point, so -msq - 1 is the position of the
		// next larger key.
		msq = -msq - 1;
		if (msq >= msp)
		{
			return false;
		}
		// In a narrower window the next key may sit in a column left or right of it.
		if (FullRowStart > -1)
		{
			return true;
		}
		return AdvanceToVisible();
	}

	public override bool TryFindIndex(int index)
	{
		if (index > LastIndex)
		{
			return false;
		}
		if (index <= FirstIndex)
		{
			msq = mso;
			return true;
		}
		msq = Array.BinarySearch(msl, mso, msp - mso, (index / ResultWidth + RowOffset) * SourceWidth + index % ResultWidth + ColumnOffset);
		if (msq > -1)
		{
			return true;
		}
		msq = -msq - 1;
		if (msq >= msp)
		{
			return false;
		}
		if (FullRowStart > -1)
		{
			return true;
		}
		return AdvanceToVisible();
	}

	/// <summary>
	/// Moves msq forward to the first key whose column lands in 0..ResultWidth-1; false leaves msq
	/// at msp. Rows need no check because msp ends the range at the last occupied row.
	/// </summary>
	private bool AdvanceToVisible()
	{
		int num = msl[msq] % SourceWidth - ColumnOffset;
		if (num > -1 && num < ResultWidth)
		{
			return true;
		}
		msq++;
		while (msq < msp)
		{
			num = msl[msq] % SourceWidth - ColumnOffset;
			if (num > -1 && num < ResultWidth)
			{
				return true;
			}
			msq++;
		}
		return false;
	}

	public override void Reset()
	{
		// One before the start so the first MoveNext lands on mso.
		msq = mso - 1;
	}

	public override bool MoveNext()
	{
		msq++;
		if (msq >= msp)
		{
			return false;
		}
		if (FullRowStart > -1)
		{
			return true;
		}
		return AdvanceToVisible();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentIndex()
	{
		if (FullRowStart > -1)
		{
			// Example: SourceWidth 10, RowOffset 1, key 14 gives index 14 - 10 = 4.
			return msl[msq] - FullRowStart;
		}
		int num = msl[msq];
		// Example: SourceWidth 10, offsets (1, 2), ResultWidth 3, key 14 gives (1 - 1) * 3 + 4 - 2
		// = 2.
		return (num / SourceWidth - RowOffset) * ResultWidth + num % SourceWidth - ColumnOffset;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentRow()
	{
		return msl[msq] / SourceWidth - RowOffset;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int CurrentColumn()
	{
		return msl[msq] % SourceWidth - ColumnOffset;
	}

	public override ICursor GetRow(int row)
	{
		if (ResultHeight == 1)
		{
			return this;
		}
		if (ResultWidth == 1)
		{
			// With one column each row is one cell whose flat index equals the row, so it is
			// wrapped as a scalar.
			return new ScalarTensorWrapper(GetValueByIndex(row), msk);
		}
		return CreateWindow(row, 0, 1, ResultWidth);
	}

	public override ICursor GetWindow(int row, int column, int columnCount, ValueKind4 kind)
	{
		if (ResultWidth == 1)
		{
			return new ScalarTensorWrapper(GetValueByIndex(row), msk);
		}
		// Returns this only when the request covers the whole single row.
		if (ResultHeight == 1 && column == 0 && columnCount == ResultWidth)
		{
			return this;
		}
		return CreateWindow(row, column, 1, columnCount);
	}

	public override ICursor GetColumn(int column)
	{
		if (ResultWidth == 1)
		{
			return this;
		}
		if (ResultHeight == 1)
		{
			return new ScalarTensorWrapper(GetValueByIndex(column), msk);
		}
		return CreateWindow(0, column, ResultHeight, 1);
	}

	public override ICursor GetMappedWindow(int column, int row, int rowCount, ValueKind4 kind)
	{
		if (ResultHeight == 1)
		{
			return new ScalarTensorWrapper(GetValueByIndex(column), msk);
		}
		if (ResultWidth == 1 && row == 0 && rowCount == ResultHeight)
		{
			return this;
		}
		return CreateWindow(row, column, rowCount, 1);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool HasRowAnchor()
	{
		return RowAnchor > -1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool HasColumnAnchor()
	{
		return ColumnAnchor > -1;
	}

	/// <summary>
	/// Shifts the offsets by how far the context's anchor moved and rebuilds the bounds once.
	/// Example: RowAnchor 5, RowOffset 2, bkye 8 gives RowOffset 5 and RowAnchor 8.
	/// </summary>
	public override void ApplyAnchor(EvalContext context)
	{
		if (RowAnchor > -1 && context.bkye != RowAnchor)
		{
			RowOffset += context.bkye - RowAnchor;
			RowAnchor = context.bkye;
			if (ColumnAnchor > -1 && context.bkyf != ColumnAnchor)
			{
				ColumnOffset += context.bkyf - ColumnAnchor;
				ColumnAnchor = context.bkyf;
			}
			Recalculate();
			return;
		}
		// Reached when the row is unanchored or unmoved; the column may still need shifting.
		if (ColumnAnchor > -1 && context.bkyf != ColumnAnchor)
		{
			ColumnOffset += context.bkyf - ColumnAnchor;
			ColumnAnchor = context.bkyf;
			Recalculate();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsIndexable()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MinIndex()
	{
		return FirstIndex;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MaxIndex()
	{
		return LastIndex;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MinRow()
	{
		return FirstRow;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MaxRow()
	{
		return LastRow;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MinColumn()
	{
		return FirstColumn;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int MaxColumn()
	{
		return LastColumn;
	}

	/// <summary>
	/// Slots: start position, exclusive end position, first row, first column, last row, last
	/// column, first index, last index, all in window coordinates.
	/// </summary>
	internal static int[] ComputeSpanBounds(int[] keys, int width, int rowOffset, int columnOffset, int rowCount, int columnCount)
	{
		int[] bounds = new int[8];
		FillSpanBounds(keys, width, rowOffset, columnOffset, rowCount, columnCount, bounds);
		return bounds;
	}

	/// <summary>
	/// Keys must be sorted ascending. Example: width 10, offsets (1, 2), 2 by 3 window, keys [5,
	/// 13, 14, 25, 31]: 12 is missing so scanning starts at position 1; 13 and 14 match, 25 is
	/// column 3 and skipped, 31 is row 2 and stops, giving [1, 3, 0, 1, 0, 2, 1, 2].
	/// </summary>
	internal static void FillSpanBounds(int[] keys, int width, int rowOffset, int columnOffset, int rowCount, int columnCount, int[] bounds)
	{
		int firstIndex = rowOffset * width + columnOffset;
		int position = Array.BinarySearch(keys, firstIndex);
		int start;
		int end;
		int lastIndex;
		int firstRow;
		int lastRow;
		int firstColumn;
		int lastColumn;
		if (position < 0)
		{
			position = -position - 1;
			start = position;
			firstIndex = -1;
			lastIndex = -1;
			firstRow = -1;
			lastRow = -1;
			lastColumn = -1;
			// Every key lies before the window, so the range is empty at the array's end.
			if (position == keys.Length)
			{
				bounds[0] = position;
				bounds[1] = position;
				ArrayHelper.Fill(bounds, 2, 8, -1);
				return;
			}
			// firstColumn starts above any valid column so the first match lowers it; end -1 marks
			// no match yet.
			firstColumn = columnCount;
			end = -1;
		}
		else
		{
			// The top-left cell holds a key, so all bounds start at 0 and scanning resumes after
			// it.
			start = position;
			end = position;
			firstIndex = 0;
			lastIndex = 0;
			firstRow = 0;
			firstColumn = 0;
			lastRow = 0;
			lastColumn = 0;
			position++;
		}
		int lastMatchColumn = end == start ? 0 : -1;
		for (; position < keys.Length; position++)
		{
			int key = keys[position];
			int row = key / width - rowOffset;
			// Keys grow row by row, so the first key past the last window row ends the scan.
			if (row >= rowCount)
			{
				break;
			}
			int column = key % width - columnOffset;
			// Keys in window rows but outside its columns can still fall between start and end.
			if (column >= 0 && column < columnCount)
			{
				if (firstRow < 0)
				{
					firstRow = row;
					start = position;
					firstIndex = row * columnCount + column;
				}
				lastRow = row;
				end = position;
				if (column < firstColumn)
				{
					firstColumn = column;
				}
				if (column > lastColumn)
				{
					lastColumn = column;
				}
				lastMatchColumn = column;
			}
		}
		if (end < 0)
		{
			end = start;
			firstColumn = -1;
		}
		else
		{
			// end becomes exclusive; lastIndex uses the last matched key's column, not lastColumn,
			// since the widest column need not be on the last row.
			end++;
			lastIndex = lastRow * columnCount + lastMatchColumn;
		}
		bounds[0] = start;
		bounds[1] = end;
		bounds[2] = firstRow;
		bounds[3] = firstColumn;
		bounds[4] = lastRow;
		bounds[5] = lastColumn;
		bounds[6] = firstIndex;
		bounds[7] = lastIndex;
	}
}
