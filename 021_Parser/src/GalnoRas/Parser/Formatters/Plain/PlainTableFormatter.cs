/*
 * Draws table rows as fixed-width plain text, with borders, crossings and padding chosen by a
 * PlainTableFrame and its Config. Each FormatText call first records the row's cells in lines, one
 * TableCellText reader per starting column, and widens columnCount; it then writes the border
 * above the row and one output line per text line of the row. State carries from call to call:
 * PreviousItem supplies the cells above each border, and a cell that spans rows keeps its reader
 * so later rows go on with its text. CloseTable draws the bottom border with no row below it and
 * clears the state. Columns whose width is exactly zero are skipped throughout.
 */
namespace GalnoRas.Parser.Formatters.Plain
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Plain table formatter.
    /// </summary>
    public sealed class PlainTableFormatter : TableFormatter
    {
        #region Fields

        /// <summary>
        /// Source of the border characters and of the Config flags for vertical lines, horizontal
        /// lines, cross points and cell borders.
        /// </summary>
        private readonly PlainTableFrame frame;

        /// <summary>
        /// Text readers keyed by the column where a cell starts; each ReadLine call takes the next
        /// line, so a reader kept across rows resumes where it stopped.
        /// </summary>
        private readonly Dictionary<int, TableCellText> lines;

        /// <summary>
        /// Index of the row's last text line, not a count; the row loop runs from 0 up to and
        /// including it.
        /// </summary>
        private int columnHeight;

        /// <summary>
        /// Highest column index covered by any cell so far, inclusive, so loops run while index
        /// &lt;= columnCount; a last cell at column 2 with span 2 makes it 3.
        /// </summary>
        private int columnCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Formatters.Plain.PlainTableFormatter" /> class.
        /// </summary>
        /// <param name="frame">
        /// The <see cref="T:GalnoRas.Parser.Formatters.Plain.PlainTableFrame" />.
        /// </param>
        public PlainTableFormatter(PlainTableFrame frame)
        {
            // A missing frame is replaced by one built from nulls, so frame is never null below.
            this.frame = frame ?? new PlainTableFrame(null, null, null, null);
            this.lines = new Dictionary<int, TableCellText>();
            this.columnCount = 0;
        }
        #endregion

        #region TableFormatter members

        /// <summary>
        /// Finalize table and return formatted text.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.String" />.
        /// </returns>
        public override string CloseTable()
        {
            // Returns null, not an empty string, when no cell was recorded or every column has
            // zero width.
            if (this.EmptyColumn())
            {
                return null;
            }

            StringBuilder stringBuilder = new StringBuilder();
            // No row is passed, so the cells below every crossing are null and the frame can pick
            // bottom-edge characters.
            this.WriteHorizontalString(stringBuilder, null);
            stringBuilder.AppendLine();

            // Clearing the text, widths and column count lets the same instance format another
            // table.
            this.lines.Clear();
            this.ColumnWidthCollection.Clear();
            this.columnCount = 0;
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Applies some formatting to the specifed text and returns processed result.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="documentPartOptions">
        /// The options.
        /// </param>
        /// <returns>
        /// The formatted text.
        /// </returns>
        protected override string FormatText(TableRow item, DocumentPartOptions documentPartOptions)
        {
            // Must run before EmptyColumn and the drawing below, since it fills lines and sets
            // columnCount and columnHeight for this row.
            this.CalculateColumnHeight(item);
            if (this.EmptyColumn())
            {
                return null;
            }

            StringBuilder stringBuilder = new StringBuilder();
            // Border between the previous row and this one; for the first row PreviousItem is
            // null, so this draws the top border.
            this.WriteHorizontalString(stringBuilder, item);

            for (int index = 0; index <= this.columnHeight; index++)
            {
                int previousColumnIndex = -1;
                // The column index advances by the span of the written cell, not by one, so a
                // spanning cell is written once.
                for (int columnIndex = 0; columnIndex <= this.columnCount;)
                {
                    if (this.EmptyWithColumnWidth(columnIndex))
                    {
                        columnIndex++;
                        continue;
                    }

                    WriteSeparator(stringBuilder, item, previousColumnIndex, columnIndex);
                    // GetCell is asked for a position, so a cell starting in another column or row
                    // may be returned; null leaves a blank gap.
                    TableCell currentCell = item.GetCell(item.RowIndex, columnIndex);
                    this.WrittesCell(stringBuilder, currentCell, columnIndex);

                    int rowspanDistance = currentCell == null ? 0 : columnIndex - currentCell.ColumnIndex;
                    // When the cell started left of columnIndex, only its remaining columns are
                    // skipped: a cell at column 1 with span 3, reached at column 2, advances by 2
                    // to column 4; a null cell advances by 1.
                    int span = currentCell == null ? 1 : Math.Max(1, currentCell.ColumnSpan - rowspanDistance);

                    previousColumnIndex = columnIndex;
                    columnIndex += span;

                    // The closing separator gets a rightIndex past columnCount, which
                    // WriteSeparator draws only when cross points are enabled.
                    if (columnIndex > this.columnCount)
                    {
                        WriteSeparator(stringBuilder, item, previousColumnIndex, columnIndex);
                    }
                }

                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Adds character to string builder.
        /// Adds space if the char is \0.
        /// </summary>
        private static void Add(StringBuilder stringBuilder, char ch)
        {
            // A zero char from the frame means no mark there, and a space keeps the columns
            // aligned.
            stringBuilder.Append(ch == (char)0 ? ' ' : ch);
        }

        /// <summary>
        /// Check is the empty column width.
        /// </summary>
        private bool EmptyWithColumnWidth(int columnIndex)
        {
            // Only an explicit width of 0 counts as empty; a column with no width set is still
            // drawn.
            int? columnCountValue = this.ColumnWidthCollection[columnIndex];
            return columnCountValue != null && columnCountValue.GetValueOrDefault() == 0 && columnCountValue != null;
        }

        /// <summary>
        /// Checks whether all columns have zero width.
        /// </summary>
        private bool EmptyColumn()
        {
            // A table with no recorded cell has nothing to draw.
            if (this.lines.Count == 0)
            {
                return true;
            }

            for (int index = 0; index <= this.columnCount; index++)
            {
                if (!this.EmptyWithColumnWidth(index))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes cell into <see cref="StringBuilder"/>.
        /// </summary>
        private void WrittesCell(StringBuilder stringBuilder, TableCell item, int columnIndex)
        {
            // With vertical lines on, three characters sit between two columns (space, line,
            // space), and a spanning cell takes them into its width.
            int edgeOffset = this.frame.Config.IsVerticalLinesEnabled ? 3 : 0;
            // Without cross points the outer edges have no separator, so the first and last
            // columns drop their outer padding.
            bool isLimitToLeftEdge = !this.frame.Config.IsCrossPointsEnabled && columnIndex == 0;
            bool isLimitToRightEdge = !this.frame.Config.IsCrossPointsEnabled && columnIndex == this.columnCount;

            // The line is read before the null check, so it is taken from the column's reader even
            // when no cell is written here.
            string lineString = this.lines.ContainsKey(columnIndex) ? this.lines[columnIndex].ReadLine() : string.Empty;

            if (item == null)
            {
                // A blank position is filled with spaces: the column width (1 when unset) plus the
                // padding on its drawn sides, or a single space at the right edge without cross
                // points.
                int length = 1;

                if (!isLimitToRightEdge)
                {
                    length = this.ColumnWidthCollection[columnIndex] ?? 1;
                    length += isLimitToLeftEdge ? 1 : 2;
                }

                stringBuilder.Append(new string(' ', length));
                return;
            }

            int columnWidthItem = 0;

            for (int index = 0; index < item.ColumnSpan; index++)
            {
                // Example with vertical lines on: span 2 over widths 5 and 4 gives 5 + 3 + 4 = 12;
                // unset widths count as 1, and no 3 is added beside a zero-width column.
                columnWidthItem += (this.ColumnWidthCollection[item.ColumnIndex + index] ?? 1) + (index == 0 ? 0 : !this.EmptyWithColumnWidth(item.ColumnIndex + index - 1) && !this.EmptyWithColumnWidth(item.ColumnIndex + index) ? edgeOffset : 0);
            }

            // Recomputed from the cell's last covered column, so a cell spanning to the last
            // column counts as touching the right edge.
            isLimitToRightEdge = !this.frame.Config.IsCrossPointsEnabled && (item.ColumnIndex + item.ColumnSpan - 1) == this.columnCount;

            this.WritesVerticalLeft(stringBuilder, isLimitToLeftEdge);

            lineString = lineString ?? string.Empty;
            // At the right edge without cross points the text is left unpadded, so the line has no
            // trailing spaces.
            stringBuilder.Append(isLimitToRightEdge ? lineString : lineString.PadRight(columnWidthItem, ' '));

            this.WritesVerticalRight(stringBuilder, isLimitToRightEdge);
        }

        /// <summary>
        /// Writes left padding next to the vertical line into <see cref="StringBuilder"/>.
        /// </summary>
        private void WritesVerticalLeft(StringBuilder stringBuilder, bool isLimitToLeftEdge)
        {
            // Padding is written only when vertical lines are on, and never at the left edge when
            // cross points are off.
            if (this.frame.Config.IsVerticalLinesEnabled && !(!this.frame.Config.IsCrossPointsEnabled && isLimitToLeftEdge))
            {
                stringBuilder.Append(' ');
            }
        }

        /// <summary>
        /// Writes right padding next to the vertical line into <see cref="StringBuilder"/>.
        /// </summary>
        private void WritesVerticalRight(StringBuilder stringBuilder, bool isLimitToRightEdge)
        {
            if (this.frame.Config.IsVerticalLinesEnabled && !(!this.frame.Config.IsCrossPointsEnabled && isLimitToRightEdge))
            {
                stringBuilder.Append(' ');
            }
        }

        /// <summary>
        /// Writes horizontal line into <see cref="StringBuilder"/>.
        /// </summary>
        private void WriteHorizontalString(StringBuilder stringBuilder, TableRow item)
        {
            // With horizontal lines off, no border line is written at all.
            if (!this.frame.Config.IsHorizontalLinesEnabled)
            {
                return;
            }

            int previousIndex = -1;
            for (int index = 0; index <= this.columnCount;)
            {
                if (this.EmptyWithColumnWidth(index))
                {
                    index++;
                    continue;
                }

                // For each column: the crossing on its left, then the line itself, then, once past
                // the last column, the closing crossing; without cross points and cell borders a
                // plain horizontal character fills the crossing spot instead.
                this.WritesHorizontalCorner(stringBuilder, item, previousIndex, index);
                this.WriteContentLines(stringBuilder, item, index);
                previousIndex = index;
                index++;
                this.Writes(stringBuilder, item, previousIndex, index);
                this.WriteFooter(stringBuilder, index);
            }

            // Both callers pass a fresh builder, so a non-zero length means a border was written
            // and needs its line end.
            if (stringBuilder.Length > 0)
            {
                stringBuilder.AppendLine();
            }
        }

        /// <summary>
        /// Writes cell footer into rows.
        /// </summary>
        private void WriteFooter(StringBuilder stringBuilder, int index)
        {
            bool hasCross = this.frame.Config.IsCrossPointsEnabled;
            bool hasBorders = this.frame.Config.IsCellBordersEnabled;
            if (!hasCross && !hasBorders)
            {
                this.WriteFooterContent(stringBuilder, index);
            }
        }

        /// <summary>
        /// Writes footer cell.
        /// </summary>
        private void WriteFooterContent(StringBuilder stringBuilder, int columnIndex)
        {
            // Nothing is written after the last column, so the border has no trailing edge
            // character.
            if (columnIndex <= this.columnCount)
            {
                stringBuilder.Append(this.frame.Edges.Horizontal);
            }
        }

        /// <summary>
        /// Writes the closing corner after the last column.
        /// </summary>
        private void Writes(StringBuilder stringBuilder, TableRow row, int previousIndex, int index)
        {
            // Only once the last column is passed, so the right outer crossing is drawn once per
            // border.
            if (this.frame.Config.IsCrossPointsEnabled && index > this.columnCount)
            {
                this.WritesCorners(stringBuilder, row, previousIndex, index);
            }
        }

        /// <summary>
        /// Writes corner cell.
        /// </summary>
        private void WritesHorizontalCorner(StringBuilder stringBuilder, TableRow row, int previousIndex, int index)
        {
            if (this.frame.Config.IsCrossPointsEnabled)
            {
                this.WritesCorners(stringBuilder, row, previousIndex, index);
            }
        }

        /// <summary>
        /// Writes corner cells.
        /// </summary>
        private void WritesCorners(StringBuilder stringBuilder, TableRow row, int previousIndex, int index)
        {
            // These are the four cells around a crossing: above from PreviousItem, below from row,
            // left at previousIndex, right at index; an index of -1 or past columnCount marks an
            // outer edge and gives null.
            TableCell topLeft = this.PreviousItem != null && previousIndex > -1 ? this.PreviousItem.GetCell(this.PreviousItem.RowIndex, previousIndex) : null;
            TableCell topRight = this.PreviousItem != null && index <= this.columnCount ? this.PreviousItem.GetCell(this.PreviousItem.RowIndex, index) : null;
            TableCell bottomLeft = row != null && previousIndex > -1 ? row.GetCell(row.RowIndex, previousIndex) : null;
            TableCell bottomRight = row != null && index <= this.columnCount ? row.GetCell(row.RowIndex, index) : null;
            char point = this.frame.GetCross(topLeft, topRight, bottomLeft, bottomRight);
            Add(stringBuilder, point);
        }

        /// <summary>
        /// Writes the horizontal line part of the column, or the spanning cell content.
        /// </summary>
        private void WriteContentLines(StringBuilder stringBuilder, TableRow row, int index)
        {
            TableCell previous = this.PreviousItem != null ? this.PreviousItem.GetCell(this.PreviousItem.RowIndex, index) : null;
            TableCell current = row != null ? row.GetCell(row.RowIndex, index) : null;
            // The same cell above and below spans both rows, so its next text line is written
            // through the border instead of a line.
            if (PlainTableFrame.AreCellEquals(previous, current))
            {
                this.WrittesCell(stringBuilder, previous, index);
                return;
            }

            string fieldText = this.frame.GetHorizontal(previous, current, this.ColumnWidthCollection[index] ?? 0);

            if (string.IsNullOrEmpty(fieldText))
            {
                return;
            }

            stringBuilder.Append(fieldText);

            // If the frame gave only spaces, the extension stays blank; otherwise it continues
            // with the horizontal edge character.
            char emptyLine = string.IsNullOrEmpty(fieldText.Trim()) ? ' ' : this.frame.Edges.Horizontal;
            // Two extension characters match the padding on both sides of cell text; an outer
            // column without cross points has padding on one side only, so it gets one.
            if (this.frame.Config.IsCrossPointsEnabled || index > 0 && index < this.columnCount)
            {
                stringBuilder.Append(emptyLine);
                stringBuilder.Append(emptyLine);
            }
            else
            {
                stringBuilder.Append(emptyLine);
            }
        }

        /// <summary>
        /// Write separators into <see cref="StringBuilder"/>.
        /// </summary>
        private void WriteSeparator(StringBuilder stringBuilder, TableRow row, int leftIndex, int rightIndex)
        {
            // Without cross points, no separator is drawn before the first column (rightIndex 0)
            // or after the last.
            if (!(this.frame.Config.IsCrossPointsEnabled || rightIndex != 0 && rightIndex <= this.columnCount))
            {
                return;
            }

            if (this.frame.Config.IsVerticalLinesEnabled)
            {
                TableCell current = (leftIndex > -1) ? row.GetCell(row.RowIndex, leftIndex) : null;
                TableCell next = row.GetCell(row.RowIndex, rightIndex);
                char line = this.frame.GetVertical(current, next);

                Add(stringBuilder, line);
            }
            else
            {
                // Without vertical lines, a tab separates the columns.
                stringBuilder.Append('\t');
            }
        }


        /// <summary>
        /// Calculate element of rows.
        /// </summary>
        private void CalculateColumnHeight(TableRow item)
        {
            // A null row leaves the previous height and column count as they were.
            if (item == null)
            {
                return;
            }

            this.columnHeight = 0;
            int index;
            for (index = 0; index < item.Count; index++)
            {
                TableCell cell = item[index];
                if (cell != null)
                {
                    // Cells that start in a zero-width column are not recorded and do not widen
                    // columnCount.
                    if (!this.EmptyWithColumnWidth(cell.ColumnIndex))
                    {
                        this.columnCount = Math.Max(this.columnCount, cell.ColumnIndex + cell.ColumnSpan - 1);
                        this.AddCell(item, cell);
                        this.columnHeight = Math.Max(this.lines[cell.ColumnIndex].Count, this.columnHeight);
                    }
                }
            }

            int? height = item.Height;
            if (height != null)
            {
                // A fixed row height overrides the tallest cell.
                this.columnHeight = item.Height.Value;
            }

            this.columnHeight--;
        }

        /// <summary>
        /// Add cell into collection if it is not exists.
        /// </summary>
        /// <param name="item">
        /// The <see cref="TableRow"/>.
        /// </param>
        /// <param name="cell">
        /// The <see cref="TableCell"/>.
        /// </param>
        private void AddCell(TableRow item, TableCell cell)
        {
            // A cell from an earlier row whose column already has a reader keeps that reader, so a
            // row-spanning cell goes on with its remaining lines instead of restarting.
            if (this.lines.ContainsKey(cell.ColumnIndex) && cell.RowIndex != item.RowIndex)
            {
                return;
            }

            int? width;
            width = null;

            // The width is the sum of the set widths of the spanned columns, or null when none is
            // set: widths 5, unset and 4 give 9.
            for (int columnIndex = 0; columnIndex < cell.ColumnSpan; columnIndex++)
            {
                int? columnWidthCollection = this.ColumnWidthCollection[cell.ColumnIndex + columnIndex];
                if (columnWidthCollection != null)
                {
                    width = new int?((width == null ? 0 : width.Value) + columnWidthCollection.Value);
                }
            }

            // Replaces any reader an earlier cell left in this column.
            this.lines[cell.ColumnIndex] = new TableCellText(cell.Text, width);
        }
        #endregion
    }
}
