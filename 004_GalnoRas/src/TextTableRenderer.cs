/*
 * Renders table rows as aligned text, one row per Serialize call. Column widths (GetState),
 * per-column line readers and the widest column index persist across calls, so consecutive rows
 * line up. Serialize measures the row, writes a border line between the row returned by GetItem
 * (treated as the row above) and this row, then writes the row's text lines. GetName writes the
 * closing border and resets the shared state for the next table. Glyphs come from
 * CellBorderRenderer, and layout follows its settings for vertical, horizontal and outer borders
 * and column gaps; a column of width 0 is skipped everywhere, while one of unknown width counts as
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Dumps table rows to text lines with aligned columns.
/// </summary>
internal sealed class TextTableRenderer : ProcessorBase
{
    private readonly CellBorderRenderer renderer;

    /// <summary>
    /// Keyed by the start column of a cell; a reader survives across rows, so a cell spanning
    /// several rows keeps reading its text where it stopped.
    /// </summary>
    private readonly Dictionary<int, LineReader> lineReaders;

    /// <summary>
    /// Holds the index of the last text line of the current row, one less than the number of lines.
    /// </summary>
    private int lineCount;

    /// <summary>
    /// Highest column index seen since the last reset; MeasureRow only ever raises it and GetName
    /// sets it back to 0.
    /// </summary>
    private int lastColumn;

    public TextTableRenderer(CellBorderRenderer renderer)
    {
        // A null renderer is replaced by a default one, so later calls never see null.
        this.renderer = renderer ?? new CellBorderRenderer();
        this.lineReaders = new Dictionary<int, LineReader>();
        this.lastColumn = 0;
    }

    /// <summary>
    /// Dumps the closing border line and resets the collected column state.
    /// </summary>
    /// <returns>
    /// Text of the closing border line, or null when all columns are empty.
    /// </returns>
    public override string GetName()
    {
        // Returns null when only zero-width columns were seen, so such a table gets no closing
        // border.
        if (this.AreAllColumnsEmpty())
        {
            return null;
        }

        var builder = new StringBuilder();
        // Passing null as the row leaves nothing below the border; this must run before the reset
        // because it reads the widths and lastColumn.
        this.RenderBorderLine(builder, null);
        builder.AppendLine();
        this.lineReaders.Clear();
        this.GetState().Clear();
        this.lastColumn = 0;

        return builder.ToString();
    }

    /// <summary>
    /// Dumps the specified row to text lines.
    /// </summary>
    /// <param name="row">Row to dump.</param>
    /// <param name="options">Text layout options.</param>
    /// <returns>
    /// Text version of the specified row.
    /// </returns>
    protected override string Serialize(TableRow row, TextLayoutOptions options)
    {
        // MeasureRow must run first, since it widens lastColumn and builds the line readers that
        // the check and rendering below depend on.
        this.MeasureRow(row);
        if (this.AreAllColumnsEmpty())
        {
            return null;
        }

        var builder = new StringBuilder();
        this.RenderBorderLine(builder, row);
        // Uses <= because lineCount is a last index; readers of 3 and 2 lines give lineCount 2, so
        // three lines are written.
        for (int i = 0; i <= this.lineCount; i++)
        {
            this.RenderLine(row, builder);
            builder.AppendLine();
        }

        return builder.ToString();
    }

    #region Helper methods

    /// <summary>
    /// Dumps a glyph; '\0' is dumped as a space.
    /// </summary>
    /// <param name="builder">String builder to dump char.</param>
    /// <param name="glyph">The char to dump.</param>
    private static void AppendGlyph(StringBuilder builder, char glyph)
    {
        builder.Append(glyph == '\0' ? ' ' : glyph);
    }

    /// <summary>
    /// Checks whether the column has zero width.
    /// </summary>
    /// <param name="column">The column to check.</param>
    /// <returns>
    /// true - if empty, otherwise - false.
    /// </returns>
    private bool IsEmptyColumn(int column)
    {
        // A null width means unknown, and it counts as filled.
        int? width = this.GetState()[column];
        if (width.HasValue)
        {
            return width.Value == 0;
        }

        return false;
    }

    /// <summary>
    /// Checks whether all columns are empty.
    /// </summary>
    /// <returns>
    /// true - if all empty, otherwise - false.
    /// </returns>
    private bool AreAllColumnsEmpty()
    {
        // Checks columns 0 to lastColumn inclusive.
        for (int i = 0; i <= this.lastColumn; i++)
        {
            // Columns beyond lastColumn are not checked.
            if (!this.IsEmptyColumn(i))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Dumps one text line of the row.
    /// </summary>
    /// <param name="row">Row to dump.</param>
    /// <param name="builder">Destination stringbuilder.</param>
    private void RenderLine(TableRow row, StringBuilder builder)
    {
        int previous = -1;
        int column = 0;
        while (column <= this.lastColumn)
        {
            if (this.IsEmptyColumn(column))
            {
                column++;
            }
            else
            {
                this.AppendSeparator(builder, row, previous, column);
                // FindCell can return a cell that started in an earlier column when the current
                // column is inside its span.
                TableCell cell = row.FindCell(row.GetRowIndex(), column);
                this.AppendCellLine(builder, cell, column);
                previous = column;
                // Example: a cell starting at column 1 with span 3 reached at column 2 gives
                // offset 1 and step 2, so the walk resumes at column 4 without a separator inside
                // the span.
                int offset = cell == null ? 0 : column - cell.GetColumn();
                int step = cell == null ? 1 : Math.Max(1, cell.GetColumnSpan() - offset);
                column += step;
                if (column > this.lastColumn)
                {
                    // Emits the closing separator; AppendSeparator drops it unless outer borders
                    // are drawn.
                    this.AppendSeparator(builder, row, previous, column);
                }
            }
        }
    }

    /// <summary>
    /// Dumps the next text line of a cell, padded to the cell width.
    /// </summary>
    /// <param name="builder">Destination stringbuilder.</param>
    /// <param name="cell">Cell to dump.</param>
    /// <param name="column">Number of the column.</param>
    private void AppendCellLine(StringBuilder builder, TableCell cell, int column)
    {
        // With vertical borders, 3 stands for the trailing space, separator glyph and leading
        // space that a spanning cell covers between two of its columns.
        int padding = this.renderer.GetRenderSettings().DrawVerticalBorders() ? 3 : 0;
        bool isFirst = !this.renderer.GetRenderSettings().DrawOuterBorders() && column == 0;
        bool isLast = !this.renderer.GetRenderSettings().DrawOuterBorders() && column == this.lastColumn;
        // ReadNext advances the reader, so each call consumes one line of that column;
        // AppendHorizontalRun also calls this method.
        string text = this.lineReaders.ContainsKey(column) ? this.lineReaders[column].ReadNext() : string.Empty;
        if (cell == null)
        {
            int emptyWidth = this.GetEmptyCellWidth(column, isFirst, isLast);
            builder.Append(new string(' ', emptyWidth));
            return;
        }

        int width = this.GetCellWidth(cell, padding);
        // Recomputed from the end of the cell's span, so a cell spanning into the last column
        // counts as last.
        isLast = !this.renderer.GetRenderSettings().DrawOuterBorders()
            && cell.GetColumn() + cell.GetColumnSpan() - 1 == this.lastColumn;
        this.AppendLeadingSpace(builder, isFirst);
        text = text ?? string.Empty;
        // The last cell is left unpadded when outer borders are off.
        builder.Append(isLast ? text : text.PadRight(width, ' '));
        this.AppendTrailingSpace(builder, isLast);
    }

    private int GetEmptyCellWidth(int column, bool isFirst, bool isLast)
    {
        if (isLast)
        {
            return 1;
        }

        // Example: width 5 gives 7 (cell plus two padding spaces), or 6 in the first column; an
        // unknown width counts as 1.
        return (this.GetState()[column] ?? 1) + (isFirst ? 1 : 2);
    }

    private int GetCellWidth(TableCell cell, int padding)
    {
        int width = 0;
        for (int i = 0; i < cell.GetColumnSpan(); i++)
        {
            width += this.GetState()[cell.GetColumn() + i] ?? 1;
            bool previousFilled = !this.IsEmptyColumn(cell.GetColumn() + i - 1);
            bool currentFilled = !this.IsEmptyColumn(cell.GetColumn() + i);
            // Example: span 2 over filled widths 5 and 4 with vertical borders gives 5 + 4 + 3 =
            // 12.
            if (i > 0 & previousFilled & currentFilled)
            {
                width += padding;
            }
        }

        return width;
    }

    private void AppendLeadingSpace(StringBuilder builder, bool isFirst)
    {
        // The first column gets no leading space when outer borders are off.
        if (this.renderer.GetRenderSettings().DrawVerticalBorders()
            && (this.renderer.GetRenderSettings().DrawOuterBorders() || !isFirst))
        {
            builder.Append(' ');
        }
    }

    private void AppendTrailingSpace(StringBuilder builder, bool isLast)
    {
        if (this.renderer.GetRenderSettings().DrawVerticalBorders()
            && (this.renderer.GetRenderSettings().DrawOuterBorders() || !isLast))
        {
            builder.Append(' ');
        }
    }

    /// <summary>
    /// Dumps the horizontal border line above the row.
    /// </summary>
    /// <param name="builder">Destination stringbuilder.</param>
    /// <param name="row">Row below the border, or null for the closing border.</param>
    private void RenderBorderLine(StringBuilder builder, TableRow row)
    {
        // With horizontal borders off nothing is written, and Serialize starts directly with the
        // text lines.
        if (this.renderer.GetRenderSettings().DrawHorizontalBorders())
        {
            int previous = -1;
            int column = 0;
            while (column <= this.lastColumn)
            {
                if (this.IsEmptyColumn(column))
                {
                    column++;
                }
                else
                {
                    this.AppendLeadingJunction(builder, row, previous, column);
                    this.AppendHorizontalRun(builder, row, column);
                    previous = column;
                    // Advances one column at a time, unlike RenderLine, so each spanned column
                    // gets its own run and junction check.
                    column++;
                    this.AppendTrailingJunction(builder, row, previous, column);
                    this.AppendColumnGap(builder, column);
                }
            }

            // A line break is added only when something was written, so an empty border adds no
            // blank line.
            if (builder.Length > 0)
            {
                builder.AppendLine();
            }
        }
    }

    private void AppendColumnGap(StringBuilder builder, int column)
    {
        bool drawOuterBorders = this.renderer.GetRenderSettings().DrawOuterBorders();
        bool omitColumnGaps = this.renderer.GetRenderSettings().OmitColumnGaps();
        if (drawOuterBorders)
        {
            return;
        }

        // When outer borders are off, a single horizontal glyph stands between columns in place of
        // a junction; none follows the last column.
        if (!omitColumnGaps && column <= this.lastColumn)
        {
            builder.Append(this.renderer.GetFallbackGlyphs().GetHorizontal());
        }
    }

    private void AppendTrailingJunction(StringBuilder builder, TableRow row, int previous, int column)
    {
        // Junction after the final column only, and only with outer borders.
        if (this.renderer.GetRenderSettings().DrawOuterBorders() && column > this.lastColumn)
        {
            this.AppendJunction(builder, row, previous, column);
        }
    }

    private void AppendLeadingJunction(StringBuilder builder, TableRow row, int previous, int column)
    {
        if (this.renderer.GetRenderSettings().DrawOuterBorders())
        {
            this.AppendJunction(builder, row, previous, column);
        }
    }

    /// <summary>
    /// Dumps the junction glyph between the previous row and the specified row.
    /// </summary>
    private void AppendJunction(StringBuilder builder, TableRow row, int previous, int column)
    {
        // An index of -1 or beyond lastColumn yields a null cell, so edge junctions see only one
        // side; a null row treats the lower side as absent.
        TableCell aboveLeft = this.GetItem() != null && previous > -1 ? this.GetItem().FindCell(this.GetItem().GetRowIndex(), previous) : null;
        TableCell aboveRight = this.GetItem() != null && column <= this.lastColumn ? this.GetItem().FindCell(this.GetItem().GetRowIndex(), column) : null;
        TableCell belowLeft = row != null && previous > -1 ? row.FindCell(row.GetRowIndex(), previous) : null;
        TableCell belowRight = row != null && column <= this.lastColumn ? row.FindCell(row.GetRowIndex(), column) : null;
        char glyph = this.renderer.ResolveJunctionGlyph(aboveLeft, aboveRight, belowLeft, belowRight);
        AppendGlyph(builder, glyph);
    }

    /// <summary>
    /// Dumps the horizontal border of a column, or the cell text when the cell spans both rows.
    /// </summary>
    private void AppendHorizontalRun(StringBuilder builder, TableRow row, int column)
    {
        TableCell previousCell = this.GetItem() != null ? this.GetItem().FindCell(this.GetItem().GetRowIndex(), column) : null;
        TableCell currentCell = row != null ? row.FindCell(row.GetRowIndex(), column) : null;
        // The same cell above and below spans the boundary, so its next text line is written in
        // place of a border.
        if (CellBorderRenderer.CellsEqual(previousCell, currentCell))
        {
            this.AppendCellLine(builder, previousCell, column);
            return;
        }

        // An unknown width is passed as 0.
        string run = this.renderer.HorizontalRun(previousCell, currentCell, this.GetState()[column] ?? 0);
        this.AppendRun(builder, column, run);
    }

    private void AppendRun(StringBuilder builder, int column, string run)
    {
        if (string.IsNullOrEmpty(run))
        {
            return;
        }

        builder.Append(run);
        // A whitespace-only run is padded with spaces, otherwise with the horizontal glyph. Two
        // fill characters match the two padding spaces of inner cells, while edge columns without
        // outer borders get one.
        char fill = string.IsNullOrEmpty(run.Trim()) ? ' ' : this.renderer.GetFallbackGlyphs().GetHorizontal();
        if (this.renderer.GetRenderSettings().DrawOuterBorders() || column > 0 && column < this.lastColumn)
        {
            builder.Append(fill);
            builder.Append(fill);
            return;
        }

        builder.Append(fill);
    }

    /// <summary>
    /// Dumps the separator before the specified column.
    /// </summary>
    private void AppendSeparator(StringBuilder builder, TableRow row, int previous, int column)
    {
        // Without outer borders, no separator is written before the first column or after the
        // last.
        if (!this.renderer.GetRenderSettings().DrawOuterBorders())
        {
            if (column == 0 || column > this.lastColumn)
            {
                return;
            }
        }

        if (this.renderer.GetRenderSettings().DrawVerticalBorders())
        {
            TableCell left = previous > -1 ? row.FindCell(row.GetRowIndex(), previous) : null;
            TableCell right = row.FindCell(row.GetRowIndex(), column);
            char glyph = this.renderer.ResolveEdgeCharacter(left, right);
            AppendGlyph(builder, glyph);
            return;
        }

        // Without vertical borders, a tab separates columns.
        builder.Append('\t');
    }

    /// <summary>
    /// Collects the column range and the line count of the row.
    /// </summary>
    private void MeasureRow(TableRow row)
    {
        // A null row leaves lineCount and lastColumn unchanged.
        if (row == null)
        {
            return;
        }

        this.lineCount = 0;
        for (int i = 0; i < row.GetCellCount(); i++)
        {
            TableCell cell = row[i];
            // Cells in zero-width columns neither widen the range nor get a reader.
            if (cell != null && !this.IsEmptyColumn(cell.GetColumn()))
            {
                this.lastColumn = Math.Max(this.lastColumn, cell.GetColumn() + cell.GetColumnSpan() - 1);
                this.PrepareLineReader(row, cell);
                this.lineCount = Math.Max(this.lineReaders[cell.GetColumn()].Length(), this.lineCount);
            }
        }

        // When GetColumnIndex has a value, it replaces the measured line count.
        if (row.GetColumnIndex().HasValue)
        {
            this.lineCount = row.GetColumnIndex().Value;
        }

        // Converts the count to a last index; a row with no counted cells gives -1 and therefore
        // no text lines.
        this.lineCount--;
    }

    private void PrepareLineReader(TableRow row, TableCell cell)
    {
        // A reader is built when none exists for the column or when the cell starts in this row; a
        // cell continuing from an earlier row keeps its reader's position.
        if (!this.lineReaders.ContainsKey(cell.GetColumn()) || cell.GetRow() == row.GetRowIndex())
        {
            int? width = null;
            for (int i = 0; i < cell.GetColumnSpan(); i++)
            {
                int? columnWidth = this.GetState()[cell.GetColumn() + i];
                if (columnWidth.HasValue)
                {
                    // Only known widths are summed; if none are known, the reader gets null.
                    width = (width ?? 0) + columnWidth.Value;
                }
            }

            this.lineReaders[cell.GetColumn()] = new LineReader(cell.GetText(), width);
        }
    }

    #endregion
}
