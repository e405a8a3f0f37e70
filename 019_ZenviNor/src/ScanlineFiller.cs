/*
 * Expands runs of column counts into one output cell per column of a rectangular window and writes
 * them into an int buffer supplied by the caller. RemoveAt advances the current column by a run
 * length and, on rows from top onward, writes that run's table value for the part that lies inside
 * the window. SetRange credits the rest of the row and then, through FillPending, pads whole rows
 * up to a target row with a fill value. Reset moves to the next row and clears that row's counts.
 * FillRow must attach a buffer before RemoveAt, SetRange or IsFilled run.
 */
using System;

internal sealed class ScanlineFiller : ScanlineBase, IBitState
{
    private readonly int top;
    private readonly int left;
    private readonly int right;
    private readonly int rowWidth;
    private int row;
    private int column;
    private int targetRow;
    private int[] buffer;
    private ZenviNor.Rectangle bounds;
    /// <summary>
    /// Counts cells written since FillRow, measured from the window's top row; FillPending turns it
    /// back into row and column.
    /// </summary>
    private int bufferIndex;
    private int fillValue;

    public ScanlineFiller(ZenviNor.Rectangle area, int width, int startRow, bool flag) : base(width, flag)
    {
        rowWidth = width;
        top = area.Top;
        left = area.Left;
        right = area.Right;
        row = startRow;
        fillValue = forwardTable[0];
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsVisible()
    {
        // True while the current row is at column 0, the state that construction and Reset leave.
        return column == 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsClosed()
    {
        // FillPending sets column to rowWidth to mark a padded row as finished, so that case also
        // reads as true.
        return column >= rowWidth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsFilled()
    {
        // True while the buffer still has room.
        return bufferIndex < buffer.Length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetWidth()
    {
        // Returns the current row.
        return row;
    }

    /// <summary>
    /// Attaches the buffer, restarts writing at its start and pads any pending rows. If the current
    /// row is the window's top row and runs already reach past area.Left, it replays this row's
    /// recorded counts into the buffer. Example: counts [3,4], area.Left 2, column 7 writes 1 cell
    /// for the first run and 4 for the second, then stops at column 7.
    /// </summary>
    public void FillRow(int[] target, ZenviNor.Rectangle area)
    {
        buffer = target;
        bounds = area;
        bufferIndex = 0;
        FillPending();

        if (row != area.Top || column <= area.Left)
        {
            return;
        }

        var start = area.Left;
        var tableIndex = 0;
        var runEnd = 0;
        var remaining = buffer.Length - bufferIndex;

        for (var i = 0; i < counts.Length; ++i)
        {
            var count = counts[i];

            var end = runEnd + count;
            if (count > 0 && end > start)
            {
                var length = Math.Min(end - start, remaining);
                var value = forwardTable[tableIndex];
                for (int n = 0; n < length; ++n)
                {
                    buffer[bufferIndex++] = value;
                }

                remaining -= length;
                if (remaining <= 0)
                {
                    break;
                }

                start = end;
            }

            // The table index advances for every count slot, including zero-length runs, so it
            // stays aligned with the recorded runs.
            IncrementWrap(ref tableIndex);
            runEnd = end;

            // Stops at the current column; slots after this have not been consumed yet.
            if (runEnd == column)
            {
                break;
            }
        }
    }

    public void Reset()
    {
        // Allocates a zeroed count array of the same length, so the next row starts with no
        // recorded runs.
        ++row;
        column = 0;
        currentIndex = 0;
        counts = new int[counts.Length];
        totalCount = 0;
    }

    public void SetRange(int newTargetRow, int value)
    {
        // Credits the columns not yet consumed in this row to the current slot before jumping
        // toward newTargetRow.
        counts[totalCount] += rowWidth - column;
        fillValue = value;
        targetRow = newTargetRow;
        FillPending();
    }

    public void RemoveAt(int count)
    {
        // The credit is capped at the row's end, but column still advances by the full count.
        counts[totalCount] += Math.Min(count, rowWidth - column);
        if (count > 0)
        {
            if (row >= top)
            {
                // Clips the run to the window. Example: column 2, count 5, left 3, right 6 gives
                // min(7,6)-max(2,3)=3 cells, further capped by buffer space.
                var length = Math.Min(count + column, right) - Math.Max(column, left);
                length = Math.Min(buffer.Length - bufferIndex, length);
                if (length > 0)
                {
                    var value = forwardTable[currentIndex];
                    for (int end = bufferIndex + length; bufferIndex < end; ++bufferIndex)
                    {
                        buffer[bufferIndex] = value;
                    }
                }
            }

            column = column + count;
        }
    }

    /// <summary>
    /// Does nothing unless the row is behind targetRow. Otherwise it fills cells up to the start of
    /// targetRow, counted from bounds.Top in rows of right-left cells and capped by buffer space,
    /// then recomputes row and column from bufferIndex.
    /// </summary>
    private void FillPending()
    {
        if (row >= targetRow)
        {
            return;
        }

        var firstRow = bounds.Top;
        var length = Math.Min(((targetRow - firstRow) * (right - left) - bufferIndex), buffer.Length - bufferIndex);
        for (var i = 0; i < length; ++i)
        {
            buffer[bufferIndex++] = fillValue;
        }

        row = (bufferIndex / (right - left)) + firstRow;
        column = bufferIndex % (right - left) + bounds.Left;
        // Example: top 10, width 4, targetRow 12 fills 8 cells, giving row 12 and column at the
        // left edge. Row steps back to 11 with column at rowWidth, so the last padded row reads as
        // closed and the fill value returns to the first table entry.
        if (column == bounds.Left && targetRow == row)
        {
            --row;
            column = rowWidth;
            fillValue = forwardTable[0];
        }
    }
}
