/*
 * Renders table rows as Markdown pipe-table lines, one row per FormatText call. The first row
 * formatted, the one with no previous item, is the header: it fixes columnCount and is followed by
 * a '---' separator row, and later rows shorter than that are padded with empty cells. CloseTable
 * ends the table and reads isHeaderLine, which reflects the last row formatted, to add an empty
 * body row when only the header was written. Cell text passes through TrimComment, which flattens
 * it to a single line.
 */
namespace GalnoRas.Parser.Formatters.Markdown
{
    using System;
    using System.Text;

    /// <summary>
    /// Markdown table formatter
    /// </summary>
    public sealed class MarkdownTableFormatter : TableFormatter
    {
        #region Fields

        /// <summary>
        /// Set by every FormatText call; true when the latest row was the first of the table, and
        /// read by CloseTable.
        /// </summary>
        private bool isHeaderLine;
        /// <summary>
        /// Column count taken from the header row, as the end column of its last cell; later rows
        /// are padded up to it.
        /// </summary>
        private int columnCount;
        #endregion

        /// <summary>
        /// Finalize table and return formatted text.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string CloseTable()
        {
            if (IsEmpty)
            {
                return string.Empty;
            }
            // Only a header was written, so a row of empty cells is added, one ' | ' per column,
            // followed by a blank line that ends the table.
            if (this.isHeaderLine)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(@"|");
                for (int i = 0; i < this.columnCount; i++)
                {
                    stringBuilder.Append(@" | ");
                }
                stringBuilder.AppendLine();
                stringBuilder.AppendLine();
                return stringBuilder.ToString();
            }
            else
            {
                // A blank line after the last body row ends the table.
                return Environment.NewLine;
            }
        }

        /// <summary>
        /// Formats the text.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="documentPartOptions">The options.</param>
        /// <returns>The formatted text.</returns>
        protected override string FormatText(TableRow item, DocumentPartOptions documentPartOptions)
        {
            this.isHeaderLine = (this.PreviousItem == null);

            StringBuilder stringBuilder = new StringBuilder();
            int newColumnCount = 0;
            stringBuilder.Append(@"|");
            for (int index = 0; index < item.Count; index++)
            {
                TableCell cell = item[index];
                stringBuilder.Append(@" ");
                // A cell whose RowIndex differs from the row's started in an earlier row and spans
                // into this one, so only its place is kept, with empty text.
                stringBuilder.Append(cell.RowIndex == item.RowIndex ? TrimComment(cell.Text) : string.Empty);
                // One ' | ' per spanned column keeps the column count right, so a cell with
                // ColumnSpan 2 ends with two pipes.
                for (int index2 = 0; index2 < cell.ColumnSpan; index2++)
                {
                    stringBuilder.Append(@" | ");
                }

                // This is overwritten for each cell, so the last cell decides: a last cell at
                // ColumnIndex 2 with ColumnSpan 1 gives 3.
                newColumnCount = cell.ColumnSpan + cell.ColumnIndex;
            }
            // Example: with a 4-column header, a row that ends at column 2 gets two more ' | '
            // cells.
            if (!this.isHeaderLine && newColumnCount < this.columnCount)
            {
                for (int i = newColumnCount; i < this.columnCount; i++)
                {
                    stringBuilder.Append(@" | ");
                }
            }
            stringBuilder.AppendLine();

            if (this.isHeaderLine)
            {
                this.columnCount = newColumnCount;
                stringBuilder.Append(@"|");
                for (int i = 0; i < newColumnCount; i++)
                {
                    stringBuilder.Append(@" | --- ");
                }
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }
        
        #region Helpers

        /// <summary>
        /// Removes comment from text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Text without comment.</returns>
        private static string TrimComment(string text)
        {
            string result;
            if (string.IsNullOrEmpty(text))
            {
                result = string.Empty;
            }
            else if (text.Contains(Environment.NewLine))
            {
                // Text with line breaks is joined into one line with a space between the parts,
                // because a pipe-table row cannot span lines; 'a', NewLine, 'b' becomes 'a b'.
                StringBuilder stringBuilder = new StringBuilder();
                using (System.IO.StringReader stringReader = new System.IO.StringReader(text))
                {
                    string line = stringReader.ReadLine();
                    while (line != null)
                    {
                        if (stringBuilder.Length > 0)
                        {
                            stringBuilder.Append(@" ");
                        }
                        if (!string.IsNullOrEmpty(line))
                        {
                            stringBuilder.Append(line);
                        }
                        line = stringReader.ReadLine();
                    }
                }
                result = stringBuilder.ToString();
            }
            else
            {
                result = text;
            }
            // A pipe would split the cell, so it is replaced with a slash.
            return result.Replace(@"|", @"/").Trim();
        }
        #endregion
    }
}
