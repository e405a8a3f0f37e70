/*
 * Joins runs of adjacent single-segment cell borders that share line style and color into one
 * multi-segment shape, editing the shared borders table in place. MergeAll makes a horizontal pass
 * over top-border keys, then a vertical pass over left-border keys. ProcessEntry feeds each key
 * into the current run, ExtendShape adds one path segment per grid line the run covers, and
 * FlushRun stores the merged shape under the run's first key. The run fields are shared across
 * calls, so a run can carry on from the end of one row or column into the next.
 */
using System;
using System.Collections;

internal sealed class BorderMerger
{
    private Hashtable borders;
    private int firstRow;
    private int lastRow;
    private int firstColumn;
    private int lastColumn;
    private bool rightToLeft;
    private BorderEntry firstEntry;
    private BorderEntry lastEntry;
    private ShapeElement4 mergedShape;
    private long firstKey;
    private int runLength;

    internal BorderMerger(Hashtable borders, int firstRow, int lastRow, int firstColumn, int lastColumn, bool rightToLeft)
    {
        this.borders = borders;
        this.firstRow = firstRow;
        this.lastRow = lastRow;
        this.firstColumn = firstColumn;
        this.lastColumn = lastColumn;
        this.rightToLeft = rightToLeft;
    }

    internal void MergeAll()
    {
        runLength = 0;
        mergedShape = null;
        // Rows run to lastRow + 1 because the top border of that row is the bottom edge of the
        // last row.
        for (int row = firstRow; row <= lastRow + 1; row++)
        {
            for (int column = firstColumn; column <= lastColumn; column++)
            {
                long topKey = CellRenderer2.BorderKey(row, column, BorderSide.TopBorder);
                ProcessEntry(topKey, column, firstColumn, lastColumn, true);
            }
        }
        FlushRun(true);
        runLength = 0;
        mergedShape = null;
        // Columns run to lastColumn + 1 so the right edge of the last column, stored as the next
        // column's left border, is included.
        for (int column = firstColumn; column <= lastColumn + 1; column++)
        {
            for (int row = firstRow; row <= lastRow; row++)
            {
                long leftKey = CellRenderer2.BorderKey(row, column, BorderSide.LeftBorder);
                ProcessEntry(leftKey, row, firstRow, lastRow, false);
            }
        }
        FlushRun(false);
    }

    private void ProcessEntry(long key, int currentLine, int firstLine, int lastLine, bool isHorizontal)
    {
        BorderEntry entry = (BorderEntry)borders[key];
        if (entry != null)
        {
            // Double lines and shapes other than a single PointPair segment cannot be joined, so
            // they end the run at the step below.
            if (entry.GetLineStyle() != BorderStyle2.Double &&
                entry.GetShape() != null &&
                entry.GetShape() is PointPair)
            {
                if (runLength == 0)
                {
                    firstEntry = entry;
                    lastEntry = entry;
                    firstKey = key;
                    ++runLength;
                    if (currentLine != lastLine)
                    {
                        return;
                    }
                    ExtendShape(isHorizontal);
                    return;
                }
                // A later entry joins only when its style and ARGB color equal the first entry's.
                // Its table slot is cleared because the merged shape will cover its segment.
                if (entry.GetLineStyle() == firstEntry.GetLineStyle() &&
                    entry.GetColor().ToArgb() == firstEntry.GetColor().ToArgb())
                {
                    ++runLength;
                    lastEntry = entry;
                    borders[key] = null;
                    // At the start of a new row or column the segment start moves to this entry,
                    // so each line gets its own segment from its first to its last joined entry.
                    if (currentLine == firstLine)
                    {
                        firstEntry = entry;
                    }
                    if (currentLine != lastLine)
                    {
                        return;
                    }
                    ExtendShape(isHorizontal);
                    return;
                }
                // A style or color change ends the run; the entry that breaks it is taken in
                // as the start of a new run.
                FlushRun(isHorizontal);
                // After the flush the run length is 0, so this call starts a new run with the
                // entry and recurses no further.
                ProcessEntry(key, currentLine, firstLine, lastLine, isHorizontal);
                return;
            }
        }
        FlushRun(isHorizontal);
    }

    private void FlushRun(bool isHorizontal)
    {
        // A run of one entry is left as it is. Longer runs replace the first entry with one that
        // holds the merged shape and keeps the first entry's style and color.
        if (runLength > 1)
        {
            ExtendShape(isHorizontal);
            borders[firstKey] = new BorderEntry(
                (IDrawable)mergedShape,
                firstEntry.GetLineStyle(),
                firstEntry.GetColor());
        }
        runLength = 0;
        mergedShape = null;
    }

    private void ExtendShape(bool isHorizontal)
    {
        PointPair first = (PointPair)firstEntry.GetShape();
        PointPair last = (PointPair)lastEntry.GetShape();
        if (mergedShape == null)
        {
            mergedShape = new ShapeElement4(first.GetStyle());
        }
        PathCollection path;
        // For right-to-left horizontal runs the ends are swapped, taking the first segment's end
        // and the last segment's start.
        if (isHorizontal && rightToLeft)
        {
            path = PathCollection.FromSegment(first.GetEnd(), last.Start);
        }
        else
        {
            path = PathCollection.FromSegment(first.Start, last.GetEnd());
        }
        mergedShape.Add((IDrawable)path);
    }
}
