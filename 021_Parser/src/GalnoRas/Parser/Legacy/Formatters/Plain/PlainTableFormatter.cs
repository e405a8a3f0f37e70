/*
 * Renders each table row as fixed-width plain text, drawing rules, padding and border glyphs
 * around cell text with the supplied PlainTableFrame. FormatText first runs UpdateLayout, which
 * widens lastColumnIndex, stores each cell's text in cellTexts and sets lastLineIndex. It then
 * writes one horizontal line between PreviousItem and the row, followed by lastLineIndex + 1 text
 * lines. Rows and columns that span are followed by their starting column, so a cell spanning
 * several rows keeps its text across them. CloseTable writes the closing line and clears
 * cellTexts, the column widths and lastColumnIndex, so the next table starts from empty state.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GalnoRas.Parser.Legacy.Formatters.Plain
{
    /// <summary>
    /// Represents plain text table formatter.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class PlainTableFormatter : TableFormatter
    {
        /// <summary>
        /// Creates an instance of <see cref="PlainTableFormatter"/> class.
        /// </summary>
        /// <param name="frame">table frame</param>
        public PlainTableFormatter(PlainTableFrame frame)
        {
            // A null frame is replaced by one built from all nulls, which PlainTableFrame fills
            // with its Simple angles, edges, intersections and config.
            tableFrame = frame == null ? new PlainTableFrame(null, null, null, null) : frame;
            cellTexts = new Dictionary<int, TableCellText>();
            lastColumnIndex = 0;
        }

        /// <summary>
        /// Close table.
        /// </summary>
        /// <returns>text</returns>
        public override string CloseTable()
        {
            // Returns null rather than an empty string when there is nothing visible, as
            // FormatText does.
            if (this.AreAllColumnsHidden())
            {
                return null;
            }
            var text = new StringBuilder();
            // A null row leaves every bottom-side cell null, so the line drawn here closes off the
            // last row held in PreviousItem.
            this.AppendHorizontalLine(text, null);
            text.AppendLine();
            // This reset must come after the line is drawn, because drawing still reads
            // lastColumnIndex and the column widths.
            this.cellTexts.Clear();
            ColumnWidthCollection.Clear();
            this.lastColumnIndex = 0;
            return text.ToString();
        }

        /// <summary>
        /// Formats text.
        /// </summary>
        /// <param name="item">Table item</param>
        /// <param name="documentPartOptions">Options for cell formatting</param>
        /// <returns>text</returns>
        protected override string FormatText(TableRow item, DocumentPartOptions documentPartOptions)
        {
            // UpdateLayout must run before the hidden check and the drawing, because it sets
            // lastColumnIndex, lastLineIndex and the cell texts that both of them read.
            this.UpdateLayout(item);
            if (this.AreAllColumnsHidden())
            {
                return null;
            }
            var text = new StringBuilder();
            this.AppendHorizontalLine(text, item);
            // lastLineIndex holds the index of the last line, so this loop writes that value plus
            // one text lines.
            for (var i = 0; i <= this.lastLineIndex; i++)
            {
                this.AppendTextLine(item, text);
                text.AppendLine();
            }
            return text.ToString();
        }

        private static void AppendSymbol(StringBuilder builder, char toAppend)
        {
            // A '\0' from the frame, for example from GetVertical inside a spanning cell, is
            // written as a space so the columns stay aligned.
            builder.Append(toAppend == 0 ? ' ' : toAppend);
        }

        private bool IsColumnHidden(int column)
        {
            int? width = this.ColumnWidthCollection[column];
            int? value = width;
            int zero = 0;
            // Only a width that is set and equal to 0 hides a column; a column with no width
            // recorded stays visible.
            if (value.GetValueOrDefault() == zero & value.HasValue)
            {
                return true;
            }
            return false;
        }

        private bool AreAllColumnsHidden()
        {
            // A table with no recorded cell has nothing to draw.
            if (this.cellTexts.Count == 0)
            {
                return true;
            }
            // Every column up to and including lastColumnIndex is checked, so the table counts as
            // fully hidden only when all of them are hidden.
            for (int i = 0; i <= this.lastColumnIndex; i++)
            {
                if (!this.IsColumnHidden(i))
                {
                    return false;
                }
            }
            return true;
        }

        private void AppendTextLine(TableRow row, StringBuilder builder)
        {
            // previous holds the last visible column drawn, or -1 before the first, so
            // AppendVertical can find the cell to the left of each separator.
            int previous = -1;
            int i = 0;
            while (i <= this.lastColumnIndex)
            {
                if (this.IsColumnHidden(i))
                {
                    i++;
                    continue;
                }
                this.AppendVertical(builder, row, previous, i);
                TableCell cell = row.GetCell(row.RowIndex, i);
                this.AppendCellText(builder, cell, i);
                previous = i;
                // Steps past the rest of a spanning cell. For a cell at column 1 with span 3
                // reached at i = 2, offset is 1 and step is 2, so i jumps to 4.
                int offset = (cell == null) ? 0 : (i - cell.ColumnIndex);
                int step = (cell == null) ? 1 : Math.Max(1, cell.ColumnSpan - offset);
                i += step;
                // After the last column a closing separator is drawn, with column past
                // lastColumnIndex.
                if (i > this.lastColumnIndex)
                {
                    this.AppendVertical(builder, row, previous, i);
                }
            }
        }

        private void AppendCellText(StringBuilder builder, TableCell cell, int column)
        {
            // With vertical lines, 3 covers the space, the separator and the space that sit
            // between two adjacent columns inside a spanning cell.
            int columnSpacing = this.tableFrame.Config.IsVerticalLinesEnabled ? 3 : 0;
            bool isFirst = !this.tableFrame.Config.IsCrossPointsEnabled && column == 0;
            bool isLast = !this.tableFrame.Config.IsCrossPointsEnabled && column == this.lastColumnIndex;
            // Text comes from the TableCellText stored by UpdateCellText for this column, or is
            // empty if the column has none. It is read even for a null cell.
            string text = this.cellTexts.ContainsKey(column) ? this.cellTexts[column].ReadLine() : string.Empty;
            if (cell == null)
            {
                // A missing cell is filled with blanks as wide as the column plus its padding.
                int count = this.GetEmptyCellWidth(column, isFirst, isLast);
                builder.Append(new string(' ', count));
                return;
            }
            int width = this.GetCellWidth(cell, columnSpacing);
            // isLast is recomputed from the cell's own span, so a cell that ends in the last
            // column counts as last even when it starts earlier.
            isLast = (!this.tableFrame.Config.IsCrossPointsEnabled && cell.ColumnIndex + cell.ColumnSpan - 1 == this.lastColumnIndex);
            this.AppendLeftPadding(builder, isFirst);
            text = (text ?? string.Empty);
            // The last cell is not padded on the right, so lines carry no trailing spaces.
            builder.Append(isLast ? text : text.PadRight(width, ' '));
            this.AppendRightPadding(builder, isLast);
        }

        private int GetEmptyCellWidth(int column, bool isFirst, bool isLast)
        {
            // Example: a middle column of width 5 gives 5 + 2 = 7 blanks. The first column gives
            // 6, and a column with no width counts as width 1.
            if (isLast)
            {
                return 1;
            }
            return (this.ColumnWidthCollection[column] ?? 1) + (isFirst ? 1 : 2);
        }

        private int GetCellWidth(TableCell cell, int columnSpacing)
        {
            // Adds the widths of the spanned columns, with no width counting as 1, plus
            // columnSpacing between each pair of adjacent visible columns. Example: widths 4 and 6
            // with vertical lines give 4 + 6 + 3 = 13.
            int width = 0;
            for (int i = 0; i < cell.ColumnSpan; i++)
            {
                int previousWidth = width;
                int? columnWidth = this.ColumnWidthCollection[cell.ColumnIndex + i];
                int value = (columnWidth != null) ? columnWidth.GetValueOrDefault() : 1;
                width = previousWidth + value;
                bool isPreviousVisible = !this.IsColumnHidden(cell.ColumnIndex + i - 1);
                bool isCurrentVisible = !this.IsColumnHidden(cell.ColumnIndex + i);
                if (i > 0 & isPreviousVisible & isCurrentVisible)
                {
                    width += columnSpacing;
                }
            }
            return width;
        }

        private void AppendLeftPadding(StringBuilder builder, bool isFirst)
        {
            // Padding is used only with vertical lines. Without cross points the first cell gets
            // no left space and the last gets no right space.
            if (!this.tableFrame.Config.IsVerticalLinesEnabled)
            {
                return;
            }
            if (this.tableFrame.Config.IsCrossPointsEnabled || !isFirst)
            {
                builder.Append(' ');
            }
        }

        private void AppendRightPadding(StringBuilder builder, bool isLast)
        {
            if (!this.tableFrame.Config.IsVerticalLinesEnabled)
            {
                return;
            }
            if (this.tableFrame.Config.IsCrossPointsEnabled || !isLast)
            {
                builder.Append(' ');
            }
        }

        private void AppendHorizontalLine(StringBuilder builder, TableRow row)
        {
            // Walks the visible columns and writes a cross before each segment, plus a final cross
            // after the last column when cross points are on.
            if (!this.tableFrame.Config.IsHorizontalLinesEnabled)
            {
                return;
            }
            int previous = -1;
            int i = 0;
            while (i <= this.lastColumnIndex)
            {
                if (this.IsColumnHidden(i))
                {
                    i++;
                    continue;
                }
                this.AppendOpeningCross(builder, row, previous, i);
                this.AppendHorizontalSegment(builder, row, i);
                previous = i;
                i++;
                this.AppendClosingCross(builder, row, previous, i);
                this.AppendHorizontalSeparator(builder, i);
            }
            // The newline is added only when something was written, so a line with no visible
            // segments adds no empty line.
            if (builder.Length > 0)
            {
                builder.AppendLine();
            }
        }

        private void AppendHorizontalSeparator(StringBuilder builder, int column)
        {
            // Without cross points or cell borders, one horizontal char joins neighbouring
            // segments. None is written after the last column, because column has already moved
            // past it.
            if (!this.tableFrame.Config.IsCrossPointsEnabled && !this.tableFrame.Config.IsCellBordersEnabled && column <= this.lastColumnIndex)
            {
                builder.Append(this.tableFrame.Edges.Horizontal);
            }
        }

        private void AppendClosingCross(StringBuilder builder, TableRow row, int previous, int column)
        {
            if (this.tableFrame.Config.IsCrossPointsEnabled && column > this.lastColumnIndex)
            {
                this.AppendCross(builder, row, previous, column);
            }
        }

        private void AppendOpeningCross(StringBuilder builder, TableRow row, int previous, int column)
        {
            if (!this.tableFrame.Config.IsCrossPointsEnabled)
            {
                return;
            }
            this.AppendCross(builder, row, previous, column);
        }

        private void AppendCross(StringBuilder builder, TableRow row, int previous, int column)
        {
            // Collects the cells around the junction, with the row above taken from PreviousItem
            // and the row below from row. previous = -1 means the left edge and a column past
            // lastColumnIndex means the right edge; both leave those sides null.
            TableCell topLeft = (this.PreviousItem != null && previous > -1) ? this.PreviousItem.GetCell(this.PreviousItem.RowIndex, previous) : null;
            TableCell topRight = (this.PreviousItem != null && column <= this.lastColumnIndex) ? this.PreviousItem.GetCell(this.PreviousItem.RowIndex, column) : null;
            TableCell bottomLeft = (row != null && previous > -1) ? row.GetCell(row.RowIndex, previous) : null;
            TableCell bottomRight = (row != null && column <= this.lastColumnIndex) ? row.GetCell(row.RowIndex, column) : null;
            char symbol = this.tableFrame.GetCross(topLeft, topRight, bottomLeft, bottomRight);
            AppendSymbol(builder, symbol);
        }

        private void AppendHorizontalSegment(StringBuilder builder, TableRow row, int column)
        {
            TableCell top = (this.PreviousItem != null) ? this.PreviousItem.GetCell(this.PreviousItem.RowIndex, column) : null;
            TableCell bottom = (row != null) ? row.GetCell(row.RowIndex, column) : null;
            // When the same cell lies above and below, the line passes through a row-spanning
            // cell, so the cell's text continues here instead of a rule.
            if (PlainTableFrame.AreCellEquals(top, bottom))
            {
                this.AppendCellText(builder, top, column);
                return;
            }
            // A column with no recorded width passes 0, so GetHorizontal returns an empty string
            // and nothing is drawn.
            string horizontal = this.tableFrame.GetHorizontal(top, bottom, this.ColumnWidthCollection[column] ?? 0);
            this.AppendHorizontalEdge(builder, column, horizontal);
        }

        private void AppendHorizontalEdge(StringBuilder builder, int column, string edge)
        {
            if (string.IsNullOrEmpty(edge))
            {
                return;
            }
            builder.Append(edge);
            // An edge of blanks, where there is no border, is extended with spaces; otherwise it
            // is extended with the horizontal char.
            string fill = string.IsNullOrEmpty(edge.Trim()) ? ' '.ToString() : this.tableFrame.Edges.Horizontal.ToString();
            // Two fill chars match the left and right padding spaces around an inner cell's text;
            // edge columns without cross points have only one.
            if (this.tableFrame.Config.IsCrossPointsEnabled || (column > 0 && column < this.lastColumnIndex))
            {
                builder.Append(fill);
                builder.Append(fill);
                return;
            }
            builder.Append(fill);
        }

        private void AppendVertical(StringBuilder builder, TableRow row, int previous, int column)
        {
            // Without cross points the outer verticals before the first column and after the last
            // are left out.
            if (!this.tableFrame.Config.IsCrossPointsEnabled && (column == 0 || column > this.lastColumnIndex))
            {
                return;
            }
            if (this.tableFrame.Config.IsVerticalLinesEnabled)
            {
                TableCell left = (previous > -1) ? row.GetCell(row.RowIndex, previous) : null;
                TableCell right = row.GetCell(row.RowIndex, column);
                char symbol = this.tableFrame.GetVertical(left, right);
                AppendSymbol(builder, symbol);
                return;
            }
            // With vertical lines off, a tab separates the cells.
            builder.Append('\t');
        }

        private void UpdateLayout(TableRow row)
        {
            // A null row leaves lastLineIndex and lastColumnIndex as they were.
            if (row == null)
            {
                return;
            }
            this.lastLineIndex = 0;
            for (int i = 0; i < row.Count; i++)
            {
                TableCell tableCell = row[i];
                if (tableCell != null)
                {
                    // Cells that start in a hidden column are skipped: they do not widen the table
                    // and get no stored text.
                    if (!this.IsColumnHidden(tableCell.ColumnIndex))
                    {
                        this.lastColumnIndex = Math.Max(this.lastColumnIndex, tableCell.ColumnIndex + tableCell.ColumnSpan - 1);
                        this.UpdateCellText(row, tableCell);
                        this.lastLineIndex = Math.Max(this.cellTexts[tableCell.ColumnIndex].Count, this.lastLineIndex);
                    }
                }
            }
            // A row height, when given, replaces the line count taken from the cell texts.
            if (row.Height != null)
            {
                this.lastLineIndex = row.Height.Value;
            }
            // Turns the count into an index. For example, cells of 2 and 3 lines give 3, then 2,
            // and FormatText writes three lines.
            this.lastLineIndex--;
        }

        private void UpdateCellText(TableRow row, TableCell cell)
        {
            // A cell that began in an earlier row keeps its existing text, so later rows continue
            // with its remaining lines.
            if (this.cellTexts.ContainsKey(cell.ColumnIndex) && cell.RowIndex != row.RowIndex)
            {
                return;
            }
            // Sums only the spanned columns that have a width. Widths 4, none and 6 give 10, and
            // width stays null if none is known.
            int? width = null;
            for (int i = 0; i < cell.ColumnSpan; i++)
            {
                int? columnWidth = this.ColumnWidthCollection[cell.ColumnIndex + i];
                if (columnWidth != null)
                {
                    width = new int?(((width != null) ? width.GetValueOrDefault() : 0) + columnWidth.Value);
                }
            }
            this.cellTexts[cell.ColumnIndex] = new TableCellText(cell.Text, width);
        }

        private readonly PlainTableFrame tableFrame;

        /// <summary>
        /// Keyed by the column where each cell starts; cleared only in CloseTable.
        /// </summary>
        private readonly Dictionary<int, TableCellText> cellTexts;

        private int lastLineIndex;

        /// <summary>
        /// Only grows while rows are laid out and is reset to 0 by CloseTable.
        /// </summary>
        private int lastColumnIndex;
    }
}
