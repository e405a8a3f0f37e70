/*
 * Turns runs of colour indexes, reported row by row, into pixels in a caller's buffer covering a
 * target rectangle. FillBuffer sets the buffer, first writes rows still owed by FillToRow, then
 * replays runs already recorded on the current row. AdvancePixels extends the current run and
 * writes its colour where it falls inside the constructor's horizontal bounds, and NextRow resets
 * the run state for the next row. The buffer is treated as rows of areaRight - areaLeft pixels, so
 * that width must be nonzero.
 */
using System;
using SelneNo;

internal sealed class ScanlineFiller : ColorIndexSequence, ChangeCursor
{
    #region Properties and indexers

    private readonly int areaTop;
    private readonly int areaLeft;
    private readonly int areaRight;

    private readonly int lineWidth;

    private int currentRow;

    private int currentColumn;

    private int fillToRow;

    private int[] target;

    private Rectangle targetArea;

    private int targetIndex;

    private int fillColor;

    #endregion Properties and indexers

    #region Life cycle

    public ScanlineFiller(Rectangle bounds, int width, int startRow, bool flag)
: base(width, flag)
    {
        lineWidth = width;
        areaTop = bounds.Top;
        areaLeft = bounds.Left;
        areaRight = bounds.Right;
        currentRow = startRow;
        fillColor = Colors[0];
    }

    #endregion Life cycle

    #region Operators

    public bool AtLineStart()
    {
        return currentColumn == 0;
    }

    public bool AtLineEnd()
    {
        return currentColumn >= lineWidth;
    }

    public bool HasRemaining()
    {
        return targetIndex < target.Length;
    }

    public int CurrentRow()
    {
        return currentRow;
    }

    public void FillBuffer(int[] pixels, Rectangle rectangle)
    {
        target = pixels;
        targetArea = rectangle;
        targetIndex = 0;

        FillPendingRows();
    
        if (currentRow == rectangle.Top)
        {
            // Runs recorded on this row before the buffer arrived are written again from
            // rectangle.Left, walking RunLengths with their colours until the widths reach
            // currentColumn or the buffer is full.
            if (currentColumn > rectangle.Left)
            {
                int count;
                int cnt;
                int i;
                int runWidth;
                var runLeft = rectangle.Left;

                {
                    int idxS = 0;
                    int left = 0;
                    count = target.Length - targetIndex;
                    int offset = 0;

                    for (i = 0; i < RunLengths.Length; i++)
                    {
                        runWidth = RunLengths[i];
                        int arraycnt = left + runWidth;

                        if (runWidth > 0 && arraycnt > runLeft)
                        {
                            cnt = Math.Min(arraycnt - runLeft, count);
                            int value = Colors[idxS];
                            for (int j = 0; j < cnt; j++)
                            {
                                target[targetIndex++] = value;
                            }

                            count -= cnt;
                            if (count <= 0)
                            {
                                break;
                            }

                            runLeft = arraycnt;
                        }

                        AdvanceIndex(ref idxS);
                        left = arraycnt;
                        offset += runWidth;
                        if (offset == currentColumn)
                            break;
                    }
                }
            }
        }
    }

    #endregion Operators

    #region Methods

    public void NextRow()
    {
        currentRow++;
        currentColumn = 0;
        ColorIndex = 0;
 RunLengths = new int[RunLengths.Length];
        RunIndex =  0;
    }

    public void FillToRow(int row, int color)
    {
        // The current run is stretched to the end of the line, so the rest of the row counts as
        // covered.
        RunLengths[RunIndex] += lineWidth - currentColumn;

        fillColor = color;
        fillToRow =  row;
        FillPendingRows();
    }

    public void AdvancePixels(int length)
    {
        RunLengths[RunIndex] += Math.Min(length, lineWidth - currentColumn);

        if (length > 0)
        {
            if (currentRow >= areaTop)
            {
                int curLen = length;
                // Only the overlap with areaLeft to areaRight is written, capped by buffer room.
                // With areaLeft 2, areaRight 8, column 0 and length 5 that is min(5, 8) - max(0,
                // 2) = 3 pixels, while the column still advances by 5.
                curLen = Math.Min(curLen + currentColumn, areaRight) - Math.Max(currentColumn, areaLeft);
                curLen = Math.Min(target.Length - targetIndex, curLen);

                if (curLen > 0)
                {
                    int value = Colors[ColorIndex];
                    int end = targetIndex + curLen;

                    while (targetIndex < end)
                        target[targetIndex++] = value;
                }
            }

            currentColumn += length;
        }
    }

    private void FillPendingRows()
    {
        if (currentRow < fillToRow)
        {
            int top = targetArea.Top;
            // Writes every pixel of the rows from targetArea.Top up to fillToRow, minus those
            // already written, capped by buffer room. Whatever a too-small buffer leaves over
            // waits for the next FillBuffer call.
            for (int len = Math.Min((fillToRow - top) * (areaRight - areaLeft) - targetIndex, target.Length - targetIndex), i = 0; i < len; i++)
            {
                target[targetIndex++] = fillColor;
            }

            // Row and column are rebuilt from the buffer position: with area width 4, top 10,
            // fillToRow 12 and 8 pixels written, the row is 12 and the column is targetArea.Left.
            currentRow = targetIndex / (areaRight - areaLeft) + top;
            currentColumn = targetIndex % (areaRight - areaLeft)  + targetArea.Left;

            // After filling exactly up to fillToRow, the position moves to the end of the row
            // before it, so the next NextRow lands on fillToRow. The fill colour also returns to
            // the first colour.
            if (currentColumn == targetArea.Left && fillToRow == currentRow)
            {
                currentRow--;
                currentColumn = lineWidth;
                fillColor = Colors[0];

            }
        }
    }

    #endregion Methods
}
