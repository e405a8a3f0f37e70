/*
 * Static helpers for sheet positions given as a row or column index plus an offset into it. Row
 * sizes come from opj().aify().bigd and column sizes from opj().aies: called with an index they
 * give the bound used for offsets, and called with an {index, offset, delta} array they update it,
 * and the code reads the array back. Move methods finish a move inside the current row or column
 * when they can, handing on only what crosses the boundary. Span methods measure between two
 * positions, and Fraction methods scale lengths against Limits.ayrg or Limits.ayrh.
 */
using System;

internal sealed class LayoutMath
{
    /// <summary>
    /// Example with rows 20 high: row 3, offset 5, delta 10 stays in row 3 and returns {3, 15}.
    /// Delta 20 uses up the 15 left, moves to row 4 at offset 0 and passes the remaining 5 to mcb.
    /// Going back, offset 5 with delta -8 leaves -3, so the walk continues from row 2 with delta
    /// -3.
    /// </summary>
    internal static int[] MoveRowPosition(Worksheet3 sheet, int row, int offset, int delta, bool usePoints)
    {
        CalcBase rows = sheet.opj().aify().bigd;
        int size;
        if (offset != 0)
        {
            size = rows.mcb(row);
            if (delta < 0)
            {
                // An offset past the row's end is treated as the row's end before stepping back.
                if (offset >= size) offset = size;
                offset += delta;
                if (offset >= 0) return new int[2] { row, offset };
                delta = offset;
                row--;
                // Stepping back from row 0 returns {0, 0}.
                if (row < 0) return new int[2];
            }
            else
            {
                if (offset < size)
                {
                    size -= offset;
                    if (size > delta) return new int[2] { row, offset + delta };
                    delta -= size;
                }
                row++;
            }
            offset = 0;
        }
        if (delta == 0) return new int[2] { row, offset };
        int[] position;
        // With usePoints, offset and delta go to mcc in twentieths of a point, and the updated
        // offset and delta are converted back to pixels.
        if (usePoints)
        {
            position = new int[] { row, (int)(ExportHelper.PixelsToPoints(offset) * 20f), (int)(ExportHelper.PixelsToPoints(delta) * 20f) };
            rows.mcc(position);
            position[1] = (int)ExportHelper.PointsToFloatPixels(position[1] / 20f);
            position[2] = (int)ExportHelper.PointsToFloatPixels(position[2] / 20f);
        }
        else
        {
            position = new int[] { row, offset, delta };
            rows.mcb(position);
            // The row index is clamped to 1048575.
            if (position[0] > 1048575) position[0] = 1048575;
        }
        // When a forward move comes back with a zero third slot, the result is the start of the
        // next row rather than the returned offset.
        if (delta > 0 && position[2] == 0) return new int[2] { position[0] + 1, 0 };
        return new int[2] { position[0], position[1] };
    }
    /// <summary>
    /// Fractional form of the same walk, keeping fractions inside the current row. E.g. size 20,
    /// offset 5.5, delta 3.2: 14.5 remain, which exceeds 3.2, so the result is {row, 20 - 14.5 +
    /// 3.2} = {row, 8.7}.
    /// </summary>
    internal static double[] MoveRowPosition(CellData cell, int row, double offset, double delta)
    {
        CalcBase rows = cell.GetDocument().opj().aify().bigd;
        int size;
        if (offset != 0)
        {
            size = rows.mcb(row);
            if (delta < 0)
            {
                if (offset >= size) offset = size;
                offset += delta;
                if (offset >= 0) return new double[2] { row, offset };
                delta = offset;
                row--;
                if (row < 0) return new double[2];
            }
            else
            {
                if (offset < size)
                {
                    offset = size - offset;
                    if (offset > delta) return new double[2] { row, size - offset + delta };
                    delta -= offset;
                }
                row++;
            }
            offset = 0;
        }
        if (delta == 0) return new double[2] { row, offset };
        if (delta < 0)
        {
            // The boundary walk moves in whole units, so delta is rounded away from zero: -2.3
            // gives steps -3. The return then subtracts steps - delta = -0.7, adding back the 0.7
            // overshoot.
            int steps = -(int)Math.Ceiling(-delta);
            int[] position;
            if (cell.UseRoundedPositions)
            {
                position = new int[] { row, 0, (int)(ExportHelper.PixelsToPoints(steps) * 20f) };
                cell.GetDocument().opj().aify().bigd.mcc(position);
                position[1] = (int)ExportHelper.PointsToFloatPixels(position[1] / 20f);
                position[2] = (int)ExportHelper.PointsToFloatPixels(position[2] / 20f);
            }
            else
            {
                position = new int[] { row, 0, steps };
                cell.GetDocument().opj().aify().bigd.mcb(position);
                if (position[0] > 1048575) position[0] = 1048575;
            }
            return new double[2] { position[0], position[1] - (steps - delta) };
        }
        else
        {
            // Delta 2.3 gives steps 3, and the return takes 0.7 off the offset reached.
            int steps = (int)Math.Ceiling(delta);
            int[] position;
            if (cell.UseRoundedPositions)
            {
                position = new int[] { row, 0, (int)(ExportHelper.PixelsToPoints(steps) * 20f) };
                cell.GetDocument().opj().aify().bigd.mcc(position);
                position[1] = (int)ExportHelper.PointsToFloatPixels(position[1] / 20f);
                position[2] = (int)ExportHelper.PointsToFloatPixels(position[2] / 20f);
            }
            else
            {
                position = new int[] { row, 0, steps };
                cell.GetDocument().opj().aify().bigd.mcb(position);
                if (position[0] > 1048575) position[0] = 1048575;
            }
            // The jump to the next row's start applies only when delta was whole, so no fractional
            // correction is dropped.
            if (delta > 0 && position[2] == 0 && delta == steps) return new double[2] { position[0] + 1, 0 };
            return new double[2] { position[0], position[1] - (steps - delta) };
        }
    }
    /// <summary>
    /// Updates values {row, offset, delta} in place: the fraction of offset is folded into delta,
    /// the sum is rounded away from zero for mcb, and the rounding gap adjusts the result. E.g. {2,
    /// 5.4, 3.3}: offset 5, delta 3.3 + 0.4 = 3.7 rounds to 4 with remainder 0.3. After mcb,
    /// values[1] is the new offset minus 0.3 and values[2] the new offset plus 0.3. For -3.7 the
    /// cast gives -3, the step makes -4, and the remainder is -0.3.
    /// </summary>
    internal static void ResolveRowPosition(CalcBase rows, double[] values)
    {
        int[] position = new int[] { (int)values[0], (int)values[1], (int)values[2] };
        double value = values[1];
        int whole = (int)value;
        position[1] = whole;
        value = values[2] + (value - whole);
        whole = (int)value;
        double remainder;
        if (whole == value) remainder = 0;
        else
        {
            if (value < 0) whole--;
            else whole++;
            remainder = whole - value;
        }
        position[2] = whole;
        rows.mcb(position);
        values[0] = position[0];
        values[1] = position[1] - remainder;
        values[2] = position[1] + remainder;
    }
    /// <summary>
    /// Same row: the part of startOffset..endOffset inside the row, e.g. size 20, 5 to 30 gives 15;
    /// an empty or reversed range gives 0. Different rows: what is left of the start row, plus
    /// every row strictly between, plus endOffset clipped to the end row's size. E.g. row 2 at
    /// offset 5 of 20 to row 5 at offset 8 gives 15 + rows 3..4 + 8. A start offset at or past its
    /// row's end leaves nothing.
    /// </summary>
    internal static int GetRowSpan(CellData cell, int startRow, int startOffset, int endRow, int endOffset)
    {
        if (startRow > endRow) return 0;
        CalcBase rows = cell.GetDocument().opj().aify().bigd;
        int size = rows.mcb(startRow);
        if (endRow == startRow)
        {
            if (startOffset < size)
            {
                if (endOffset > size) return size - startOffset;
                if (endOffset > startOffset) return endOffset - startOffset;
            }
            return 0;
        }
        if (startOffset >= size) startOffset = 0;
        else startOffset = size - startOffset;
        startRow++;
        size = rows.mcb(endRow);
        if (endOffset > size) endOffset = size;
        if (startRow == endRow) return startOffset + endOffset;
        // With rounded positions the rows between are summed by mcc in points and converted to
        // pixels, truncated to int here.
        if (cell.UseRoundedPositions) return (int)ExportHelper.PointsToPixels(rows.mcc(startRow, endRow - 1)) + startOffset + endOffset;
        return rows.mcb(startRow, endRow - 1) + startOffset + endOffset;
    }
    /// <summary>
    /// Same steps as the int overload, keeping fractional offsets and the untruncated point
    /// conversion.
    /// </summary>
    internal static double GetRowSpan(CellData cell, int startRow, double startOffset, int endRow, double endOffset)
    {
        if (startRow > endRow) return 0;
        CalcBase rows = cell.GetDocument().opj().aify().bigd;
        int size = rows.mcb(startRow);
        if (endRow == startRow)
        {
            if (startOffset < size)
            {
                if (endOffset > size) return size - startOffset;
                if (endOffset > startOffset) return endOffset - startOffset;
            }
            return 0;
        }
        if (startOffset >= size) startOffset = 0;
        else startOffset = size - startOffset;
        startRow++;
        size = rows.mcb(endRow);
        if (endOffset > size) endOffset = size;
        if (startRow == endRow) return startOffset + endOffset;
        if (cell.UseRoundedPositions) return ExportHelper.PointsToPixels(rows.mcc(startRow, endRow - 1)) + startOffset + endOffset;
        return rows.mcb(startRow, endRow - 1) + startOffset + endOffset;
    }
    /// <summary>
    /// Column counterpart of GetRowSpan, with sizes from GetIndex and the sum of columns between
    /// from SumRange, and no rounded-position case.
    /// </summary>
    internal static int GetColumnSpan(CellData cell, int startColumn, int startOffset, int endColumn, int endOffset)
    {
        if (endColumn < startColumn) return 0;
        IStatisticsProvider columns = cell.GetDocument().opj().aies;
        int size = columns.GetIndex(startColumn);
        if (endColumn == startColumn)
        {
            if (startOffset < size)
            {
                if (endOffset > size) return size - startOffset;
                if (endOffset > startOffset) return endOffset - startOffset;
            }
            return 0;
        }
        if (startOffset >= size) startOffset = 0;
        else startOffset = size - startOffset;
        startColumn++;
        size = columns.GetIndex(endColumn);
        if (endOffset > size) endOffset = size;
        if (startColumn == endColumn) return startOffset + endOffset;
        return columns.SumRange(startColumn, endColumn - 1) + startOffset + endOffset;
    }
    internal static double GetColumnSpan(CellData cell, int startColumn, double startOffset, int endColumn, double endOffset)
    {
        if (endColumn < startColumn) return 0;
        IStatisticsProvider columns = cell.GetDocument().opj().aies;
        int size = columns.GetIndex(startColumn);
        if (endColumn == startColumn)
        {
            if (startOffset < size)
            {
                if (endOffset > size) return size - startOffset;
                if (endOffset > startOffset) return endOffset - startOffset;
            }
            return 0;
        }
        if (startOffset >= size) startOffset = 0;
        else startOffset = size - startOffset;
        startColumn++;
        size = columns.GetIndex(endColumn);
        if (endOffset > size) endOffset = size;
        if (startColumn == endColumn) return startOffset + endOffset;
        return columns.SumRange(startColumn, endColumn - 1) + startOffset + endOffset;
    }
    /// <summary>
    /// Column counterpart of the int MoveRowPosition, handing the remaining delta to SetFlags and
    /// clamping the index to 16383.
    /// </summary>
    internal static int[] MoveColumnPosition(Worksheet3 sheet, int column, int offset, int delta)
    {
        IStatisticsProvider columns = sheet.opj().aies;
        int size;
        if (offset != 0)
        {
            size = columns.GetIndex(column);
            if (delta < 0)
            {
                if (offset >= size) offset = size;
                offset += delta;
                if (offset >= 0) return new int[2] { column, offset };
                delta = offset;
                column--;
                if (column < 0) return new int[2];
            }
            else
            {
                if (offset < size)
                {
                    size -= offset;
                    if (size > delta) return new int[2] { column, offset + delta };
                    delta -= size;
                }
                column++;
            }
            offset = 0;
        }
        if (delta == 0) return new int[2] { column, offset };
        int[] position = new int[] { column, offset, delta };
        columns.SetFlags(position);
        if (position[0] > 16383) position[0] = 16383;
        if (delta > 0 && position[2] == 0) return new int[2] { position[0] + 1, 0 };
        return new int[2] { position[0], position[1] };
    }
    /// <summary>
    /// Column counterpart of the fractional MoveRowPosition, with the same in-column step and
    /// away-from-zero rounding but no rounded-position case.
    /// </summary>
    internal static double[] MoveColumnPosition(CellData cell, int column, double offset, double delta)
    {
        IStatisticsProvider columns = cell.GetDocument().opj().aies;
        int size;
        if (offset != 0)
        {
            size = columns.GetIndex(column);
            if (delta < 0)
            {
                if (offset >= size) offset = size;
                offset += delta;
                if (offset >= 0) return new double[2] { column, offset };
                delta = offset;
                column--;
                if (column < 0) return new double[2];
            }
            else
            {
                if (offset < size)
                {
                    offset = size - offset;
                    if (offset > delta) return new double[2] { column, size - offset + delta };
                    delta -= offset;
                }
                column++;
            }
            offset = 0;
        }
        if (delta == 0) return new double[2] { column, offset };
        if (delta < 0)
        {
            int steps = -(int)Math.Ceiling(-delta);
            int[] position = new int[] { column, 0, steps };
            cell.GetDocument().opj().aies.SetFlags(position);
            return new double[2] { position[0], position[1] - (steps - delta) };
        }
        else
        {
            int steps = (int)Math.Ceiling(delta);
            int[] position = new int[] { column, 0, steps };
            cell.GetDocument().opj().aies.SetFlags(position);
            if (position[0] > 16383) position[0] = 16383;
            // As with rows, the next column's start is used only for a whole delta.
            if (position[2] == 0 && delta == steps) return new double[2] { position[0] + 1, 0 };
            return new double[2] { position[0], position[1] - (steps - delta) };
        }
    }
    /// <summary>
    /// Rounds width / columnWidth * Limits.ayrg to nearest by adding 0.5 before truncating, capped
    /// at Limits.ayrg; half the column's width gives half of ayrg. Non-positive widths and columns
    /// from 16383 on give 0.
    /// </summary>
    internal static int ToColumnFraction(CellData cell, int column, double width)
    {
        if (width <= 0 || column >= 16383) return 0;
        double columnWidth = cell.GetDocument().opj().aigt(column);
        columnWidth = (int)(width / columnWidth * Limits.ayrg + 0.5);
        return (int)(columnWidth > Limits.ayrg ? Limits.ayrg : columnWidth);
    }
    /// <summary>
    /// Row counterpart with Limits.ayrh as full scale; there is no index limit here.
    /// </summary>
    internal static int ToRowFraction(CellData cell, int row, double height)
    {
        if (height <= 0) return 0;
        double rowHeight = cell.GetDocument().opj().aifq(row);
        rowHeight = (int)(height / rowHeight * Limits.ayrh + 0.5);
        return (int)(rowHeight > Limits.ayrh ? Limits.ayrh : rowHeight);
    }
    /// <summary>
    /// Inverse of ToColumnFraction: fraction / ayrg of the column width, 0 for non-positive
    /// fractions and the full width from ayrg up.
    /// </summary>
    internal static double FromColumnFraction(CellData cell, int column, int fraction)
    {
        if (fraction <= 0) return 0;
        double columnWidth = cell.GetDocument().opj().aigt(column);
        if (fraction >= Limits.ayrg) return columnWidth;
        return fraction * columnWidth / Limits.ayrg;
    }
    /// <summary>
    /// Same as FromColumnFraction, using row height and Limits.ayrh.
    /// </summary>
    internal static double FromRowFraction(CellData cell, int row, int fraction)
    {
        if (fraction <= 0) return 0;
        double rowHeight = cell.GetDocument().opj().aifq(row);
        if (fraction >= Limits.ayrh) return rowHeight;
        return fraction * rowHeight / Limits.ayrh;
    }
}
