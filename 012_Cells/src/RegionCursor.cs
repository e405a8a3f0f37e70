/*
 * Walks and queries a rectangular window over a source grid whose set cells are sorted half-open
 * ranges of linear source indices (row * SourceWidth + column). FillBounds clips those ranges to
 * the window and yields eight bounds values that the base applies. GetValue and GetValueByIndex
 * answer point lookups by binary search. Reset, MoveNext and TryFindIndex move a cursor across the
 * set cells in result order: msq is the range slot, current the result index and currentEnd where
 * the current range stops. When FullRowStart is non-negative, a result index is a source index
 * minus FullRowStart; otherwise each start and end is mapped through the row and column offsets.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class RegionCursor : CellRegion
{
	/// <summary>
	/// Exclusive end of the range starting at msl[i]. Windows and clones made from this cursor get
	/// the same array reference.
	/// </summary>
	private readonly int[] rangeEnds;

	private int currentEnd;

	/// <summary>
	/// Result index (row * ResultWidth + column) of the cursor.
	/// </summary>
	private int current;

	/// <summary>
	/// Clips the ranges to the window itself; the second constructor takes bounds already computed.
	/// </summary>
	internal RegionCursor(Cell2 emptyValue, Cell2 filledValue, ValueKind4 kind, int[] rangeStarts, int[] rangeEnds, int sourceHeight, int sourceWidth, int rowOffset, int columnOffset, int resultHeight, int resultWidth, int auxiliaryA, int auxiliaryB, bool wrap)
		: base(emptyValue, filledValue, kind, rangeStarts, sourceHeight, sourceWidth, rowOffset, columnOffset, resultHeight, resultWidth, auxiliaryA, auxiliaryB, wrap, ComputeBounds(rangeStarts, rangeEnds, sourceWidth, rowOffset, columnOffset, resultHeight, resultWidth))
	{
		this.rangeEnds = rangeEnds;
	}

	internal RegionCursor(Cell2 emptyValue, Cell2 filledValue, ValueKind4 kind, int[] rangeStarts, int[] rangeEnds, int sourceHeight, int sourceWidth, int rowOffset, int columnOffset, int resultHeight, int resultWidth, int auxiliaryA, int auxiliaryB, bool wrap, int[] bounds)
		: base(emptyValue, filledValue, kind, rangeStarts, sourceHeight, sourceWidth, rowOffset, columnOffset, resultHeight, resultWidth, auxiliaryA, auxiliaryB, wrap, bounds)
	{
		this.rangeEnds = rangeEnds;
	}

	protected override void Recalculate()
	{
		// Re-clips with the current offsets and size.
		ApplyBounds(ComputeBounds(msl, rangeEnds, SourceWidth, RowOffset, agyl, ResultHeight, ResultWidth));
	}

	protected override void ApplyBounds(int[] bounds)
	{
		base.ApplyBounds(bounds);
		// msq = msp leaves the cursor exhausted until Reset or TryFindIndex places it.
		msq = msp;
		currentEnd = LastIndex + 1;
	}

	/// <summary>
	/// The shifts are relative to this window's own offsets; the range arrays and values are
	/// shared, and the first constructor recomputes the bounds.
	/// </summary>
	protected override CellRegion CreateWindow(int rowShift, int columnShift, int height, int width)
	{
		return new RegionCursor(msi, msj, msk, msl, rangeEnds, SourceHeight, SourceWidth, RowOffset + rowShift, agyl + columnShift, height, width, agym, agyn, msm);
	}

	public override ICursor CloneView()
	{
		// A fresh cursor with the same geometry and its own position state.
		return new RegionCursor(msi, msj, msk, msl, rangeEnds, SourceHeight, SourceWidth, RowOffset, agyl, ResultHeight, ResultWidth, agym, agyn, msm);
	}

	public override ICursor Remap(EvalContext context)
	{
		return new RegionCursor(msi, msj, msk, msl, rangeEnds, SourceHeight, SourceWidth, RowOffset, agyl, ResultHeight, ResultWidth, agym, agyn, msm);
	}

	public override Cell2 GetValue(int row, int column)
	{
		// Rows and columns outside the clipped bounds give the empty value without a search.
		if (row > agys)
		{
			return msi;
		}
		if (row < FirstRow)
		{
			return msi;
		}
		if (column > LastColumn || column < agyt)
		{
			return msi;
		}
		return GetValueByIndex(row * ResultWidth + column);
	}

	public override Cell2 GetValueByIndex(int index)
	{
		if (index > LastIndex || index < agyp)
		{
			return msi;
		}
		// With one range in the clipped span, every index inside the bounds counts as filled.
		if (mso + 1 == msp)
		{
			return msj;
		}
		// Maps the result index to a source index. With ResultWidth 3, RowOffset 2, SourceWidth 10
		// and column offset 1, index 4 (row 1, column 1) gives (1 + 2) * 10 + 1 + 1 = 32.
		int sourceIndex = (index / ResultWidth + RowOffset) * SourceWidth + index % ResultWidth + agyl;
		int position = Array.BinarySearch(msl, mso, msp - mso, sourceIndex);
		if (position > -1)
		{
			return msj;
		}
		// A miss gives the insertion point; before the first range the cell is empty, otherwise it
		// is filled only if it lies below the previous range's end.
		position = -position - 1;
		if (position == mso)
		{
			return msi;
		}
		if (sourceIndex >= rangeEnds[position - 1])
		{
			return msi;
		}
		return msj;
	}

	[SpecialName]
	public override int CurrentIndex()
	{
		return current;
	}

	[SpecialName]
	public override int CurrentRow()
	{
		return current / ResultWidth;
	}

	[SpecialName]
	public override int CurrentColumn()
	{
		return current % ResultWidth;
	}

	public override void Reset()
	{
		// current starts one before the first set index so that the first MoveNext lands on it; an
		// empty window (LastIndex < 0) just sets 0.
		msq = mso;
		if (LastIndex < 0)
		{
			current = 0;
			return;
		}
		current = agyp - 1;
		if (mso + 1 == msp)
		{
			return;
		}
		if (FullRowStart > -1)
		{
			currentEnd = rangeEnds[msq] - FullRowStart;
			return;
		}
		// Maps the range end into result coordinates, snapping ends that lie left or right of the
		// window to a row boundary.
		int end = rangeEnds[msq];
		int row = end / SourceWidth - RowOffset;
		int column = end % SourceWidth - agyl;
		if (column < 0)
		{
			currentEnd = (row - 1) * ResultWidth;
		}
		else if (column >= ResultWidth)
		{
			currentEnd = row * ResultWidth;
		}
		else
		{
			currentEnd = row * ResultWidth + column;
		}
	}

	/// <summary>
	/// Advances within the current range; when it is used up, moves to the next range, converting
	/// directly in full-row mode and through LoadRange otherwise.
	/// </summary>
	public override bool MoveNext()
	{
		current++;
		if (current < currentEnd)
		{
			return true;
		}
		msq++;
		if (msq >= msp)
		{
			return false;
		}
		if (FullRowStart > -1)
		{
			current = msl[msq] - FullRowStart;
			currentEnd = rangeEnds[msq] - FullRowStart;
			return true;
		}
		if (LoadRange())
		{
			return true;
		}
		// Skips ranges that have no visible cell in the window.
		do
		{
			msq++;
		}
		while (!LoadRange());
		return true;
	}

	/// <summary>
	/// Places current at the first visible cell of range msq. With SourceWidth 10, RowOffset 1,
	/// column offset 2 and ResultWidth 5: start 34 gives 2 * 5 + 2 = 12, start 31 (column -1) gives
	/// the row start 10, and start 38 (column 6) gives the next row start 15.
	/// </summary>
	private bool LoadRange()
	{
		int start = msl[msq];
		int row = start / SourceWidth - RowOffset;
		int column = start % SourceWidth - agyl;
		if (column < 0)
		{
			current = row * ResultWidth;
		}
		else if (column >= ResultWidth)
		{
			current = (row + 1) * ResultWidth;
		}
		else
		{
			current = row * ResultWidth + column;
		}
		if (msq + 1 == msp)
		{
			// The last range in the span runs to LastIndex.
			currentEnd = LastIndex;
			return true;
		}
		int end = rangeEnds[msq];
		row = end / SourceWidth - RowOffset;
		column = end % SourceWidth - agyl;
		if (column < 0)
		{
			currentEnd = (row - 1) * ResultWidth;
		}
		else if (column >= ResultWidth)
		{
			currentEnd = row * ResultWidth;
		}
		else
		{
			currentEnd = row * ResultWidth + column;
			return true;
		}
		// False when the clipped range is empty, so callers move on.
		return currentEnd > current;
	}

	public override bool TryFindCell(int row, int column)
	{
		return TryFindIndex(row * ResultWidth + column);
	}

	/// <summary>
	/// Puts the cursor on index if it is set, otherwise on the next set cell; returns false when
	/// the index is past LastIndex.
	/// </summary>
	public override bool TryFindIndex(int index)
	{
		if (index > LastIndex)
		{
			msq = msp;
			return false;
		}
		if (mso + 1 == msp)
		{
			msq = mso;
			current = Math.Max(agyp, index);
			return true;
		}
		// At or before the first set index, starting over is enough.
		if (index <= agyp)
		{
			Reset();
			return MoveNext();
		}
		if (msq < msp)
		{
			if (index == current)
			{
				return true;
			}
			if (index < currentEnd)
			{
				// A forward move inside the current range, or any move inside the first range,
				// needs no search.
				if (index > current || msq == mso)
				{
					current = index;
					return true;
				}
				// For a backward move, checks whether index is still at or after this range's
				// visible start; if not, searches only the earlier ranges.
				int start = msl[msq];
				if (FullRowStart > -1)
				{
					if (start - FullRowStart <= index)
					{
						current = index;
						return true;
					}
					msq = Array.BinarySearch(msl, mso, msq - mso, index + FullRowStart);
				}
				else
				{
					int row = start / SourceWidth - RowOffset;
					int column = start % SourceWidth - agyl;
					if (column < 0)
					{
						start = row * ResultWidth;
					}
					else if (column >= ResultWidth)
					{
						start = (row + 1) * ResultWidth;
					}
					else
					{
						start = row * ResultWidth + column;
					}
					if (index >= start)
					{
						current = index;
						return true;
					}
					msq = Array.BinarySearch(msl, mso, msq - mso, (index / ResultWidth + RowOffset) * SourceWidth + index % ResultWidth + agyl);
				}
			}
			else if (index == currentEnd)
			{
				// Exactly at the end: continue with the next range.
				msq++;
				if (FullRowStart > -1)
				{
					current = msl[msq] - FullRowStart;
					currentEnd = rangeEnds[msq] - FullRowStart;
					return true;
				}
			}
			else
			{
				// Past the current range: searches only the later ranges.
				msq++;
				if (FullRowStart > -1)
				{
					msq = Array.BinarySearch(msl, msq, msp - msq, index + FullRowStart);
				}
				else
				{
					msq = Array.BinarySearch(msl, msq, msp - msq, (index / ResultWidth + RowOffset) * SourceWidth + index % ResultWidth + agyl);
				}
			}
		}
		else if (FullRowStart > -1)
		{
			// Cursor exhausted: searches the whole clipped span.
			msq = Array.BinarySearch(msl, mso, msp - mso, index + FullRowStart);
		}
		else
		{
			msq = Array.BinarySearch(msl, mso, msp - mso, (index / ResultWidth + RowOffset) * SourceWidth + index % ResultWidth + agyl);
		}
		if (FullRowStart > -1)
		{
			// On a miss, the range just before the insertion point may still cover index; if so,
			// step back into it, otherwise start at the found range's first cell.
			if (msq < 0)
			{
				msq = -msq - 1;
				if (msq >= msp)
				{
					return false;
				}
				if (msq > mso)
				{
					currentEnd = rangeEnds[msq - 1] - FullRowStart;
					if (currentEnd > index)
					{
						current = index;
						msq--;
						return true;
					}
				}
			}
			current = msl[msq] - FullRowStart;
			currentEnd = rangeEnds[msq] - FullRowStart;
			return true;
		}
		if (msq > -1)
		{
			// Exact hit on a range start: the cursor sits there, and the end is mapped as in
			// Reset.
			current = index;
			if (msq + 1 == msp)
			{
				currentEnd = LastIndex;
				return true;
			}
			int end = rangeEnds[msq];
			int endRow = end / SourceWidth - RowOffset;
			end = end % SourceWidth - agyl;
			if (end < 0)
			{
				currentEnd = (endRow - 1) * ResultWidth;
			}
			else if (end >= ResultWidth)
			{
				currentEnd = endRow * ResultWidth;
			}
			else
			{
				currentEnd = endRow * ResultWidth + end;
			}
			return true;
		}
		// Miss: load the range at the insertion point, skipping ranges with no visible cell.
		msq = -msq - 1;
		if (LoadRange())
		{
			return true;
		}
		do
		{
			msq++;
		}
		while (!LoadRange());
		return true;
	}

	private static int[] ComputeBounds(int[] starts, int[] ends, int sourceWidth, int rowOffset, int columnOffset, int height, int width)
	{
		int[] bounds = new int[8];
		FillBounds(starts, ends, sourceWidth, rowOffset, columnOffset, height, width, bounds);
		return bounds;
	}

	/// <summary>
	/// Fills bounds with [0] first range slot, [1] exclusive end slot, [2] first row, [3] min
	/// column, [4] last row, [5] max column, [6] first result index and [7] last result index, all
	/// in window coordinates.
	/// </summary>
	internal static void FillBounds(int[] starts, int[] ends, int sourceWidth, int rowOffset, int columnOffset, int height, int width, int[] bounds)
	{
		// Finds the first range that can reach the window's first row, stepping back when the
		// previous range spans the key. Starts {5, 30}, ends {25, 31}, SourceWidth 10, rowOffset
		// 2: key 20 misses at slot 1, and ends[0] = 25 > 20 moves it back to slot 0.
		int firstKey = rowOffset * sourceWidth;
		int index = Array.BinarySearch(starts, firstKey);
		int firstIndex = -1;
		int endRange = -1;
		int firstRow = -1;
		int lastIndex = -1;
		int lastRow = -1;
		int maxColumn = -1;
		int minColumn = width;
		if (index < 0)
		{
			index = -index - 1;
			if (index > 0 && ends[index - 1] > firstKey)
			{
				index--;
			}
		}
		int startRange = index;
		int lastColumn = -1;
		// A full-width window never cuts columns, so only rows need clipping.
		if (width == sourceWidth)
		{
			while (index < starts.Length)
			{
				int cell = starts[index];
				int row = cell / sourceWidth - rowOffset;
				if (row >= height)
				{
					break;
				}
				int column;
				// A range that began above the window is clipped to row 0, column 0.
				if (row < 0)
				{
					row = 0;
					column = 0;
				}
				else
				{
					column = cell % sourceWidth - columnOffset;
				}
				int endRow;
				// Turns the exclusive end into the inclusive last cell; an end at column 0 means
				// the previous row's last column.
				if (ends[index] == cell + 1)
				{
					endRow = row;
					cell = column;
				}
				else
				{
					cell = ends[index];
					endRow = cell / sourceWidth - rowOffset;
					cell = cell % sourceWidth - columnOffset;
					if (cell > 0)
					{
						cell--;
					}
					else
					{
						endRow--;
						cell = width - 1;
					}
					if (endRow >= height)
					{
						endRow = height - 1;
						cell = width - 1;
					}
					// A range crossing rows covers every column.
					if (endRow > row)
					{
						minColumn = 0;
						maxColumn = width - 1;
					}
				}
				// The first visible range fixes startRange, firstRow and firstIndex.
				if (firstRow < 0)
				{
					firstRow = row;
					startRange = index;
					firstIndex = row * width + column;
				}
				lastRow = endRow;
				endRange = index;
				if (cell < minColumn)
				{
					minColumn = cell;
				}
				if (cell > maxColumn)
				{
					maxColumn = cell;
				}
				lastColumn = cell;
				index++;
			}
		}
		else
		{
			for (; index < starts.Length; index++)
			{
				int cell = starts[index];
				int row = cell / sourceWidth - rowOffset;
				if (row >= height)
				{
					break;
				}
				bool singleCell;
				int column;
				if (row < 0)
				{
					row = 0;
					column = 0;
					singleCell = false;
				}
				else
				{
					// Single cells outside the columns are dropped. A longer range starting right
					// of the window begins at the next row (or ends the scan on the last row); one
					// starting left of it begins at column 0.
					singleCell = ends[index] == cell + 1;
					column = cell % sourceWidth - columnOffset;
					if (column >= width)
					{
						if (singleCell)
						{
							continue;
						}
						if (row == height - 1)
						{
							break;
						}
						row++;
						column = 0;
					}
					else if (column < 0)
					{
						if (singleCell)
						{
							continue;
						}
						column = 0;
					}
				}
				int endRow;
				if (singleCell)
				{
					endRow = row;
					cell = column;
				}
				else
				{
					cell = ends[index];
					endRow = cell / sourceWidth - rowOffset;
					cell = cell % sourceWidth - columnOffset;
					if (cell <= 0)
					{
						endRow--;
						cell = width - 1;
					}
					else if (cell >= width)
					{
						cell = width - 1;
					}
					else
					{
						cell--;
					}
					// Ends before its clipped start row, so it has no visible cell.
					if (endRow < row)
					{
						continue;
					}
					if (endRow >= height)
					{
						endRow = height - 1;
						cell = width - 1;
					}
					if (endRow > row)
					{
						minColumn = 0;
						maxColumn = width - 1;
					}
				}
				if (firstRow < 0)
				{
					firstRow = row;
					startRange = index;
					firstIndex = row * width + column;
				}
				lastRow = endRow;
				endRange = index;
				if (cell < minColumn)
				{
					minColumn = cell;
				}
				if (cell > maxColumn)
				{
					maxColumn = cell;
				}
				lastColumn = cell;
			}
		}
		if (endRange < 0)
		{
			// No visible range: an empty slot span, minColumn -1, and the rows and indices stay
			// -1.
			endRange = startRange;
			minColumn = -1;
		}
		else
		{
			// Width 10, rowOffset 2, height 3, range [25, 43): the start is row 0, column 5; the
			// end is row 2, column 2, so firstIndex is 5 and lastIndex 22.
			lastIndex = lastRow * width + lastColumn;
			endRange++;
		}
		bounds[0] = startRange;
		bounds[1] = endRange;
		bounds[2] = firstRow;
		bounds[3] = minColumn;
		bounds[4] = lastRow;
		bounds[5] = maxColumn;
		bounds[6] = firstIndex;
		bounds[7] = lastIndex;
	}
}
