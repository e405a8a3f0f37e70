/*
 * Renders table rows as Markdown pipe rows. The first row formatted, when there is no previous
 * item, is the header: its column count is stored in startColumns and a "--|" separator row
 * follows it. Later rows that are narrower than the header are padded with extra pipes up to that
 * count. Every row rewrites isFirstFormatting, so at CloseTable it tells whether only the header
 * was written, in which case an empty body row is added. Cell text is flattened to one line, and
 * any pipes in it are escaped.
 */
namespace GalnoRas.Parser.Legacy.Formatters.Markdown
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    ///   Represents table converter to Markdown format
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class MarkdownTableFormatter : TableFormatter
    {
        #region Fields

        /// <summary>
        /// True while the last formatted row was the header; CloseTable reads it.
        /// </summary>
        private bool isFirstFormatting;

        /// <summary>
        /// Column count of the header row, with spans included.
        /// </summary>
        private int startColumns;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   Closes a table
        /// </summary>
        /// <returns>
        ///   The <see cref="string"/>.
        /// </returns>
        public override string CloseTable()
        {
            if (IsEmpty)
            {
                return string.Empty;
            }

            if (isFirstFormatting)
            {
                // A header on its own gets an empty body row: with two columns this writes "|||"
                // and then a blank line.
                var result = new StringBuilder();
                result.Append('|');
                for (int i = 0; i < startColumns; i++)
                {
                    result.Append("|");
                }

                result.AppendLine();
                result.AppendLine();
                return result.ToString();
            }

            return Environment.NewLine;
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Format text
        /// </summary>
        /// <param name="item">
        ///   The item
        /// </param>
        /// <param name="documentPartOptions">
        ///   The documentPartOptions
        /// </param>
        /// <returns>
        ///   Formatted text
        /// </returns>
        protected override string FormatText(TableRow item, DocumentPartOptions documentPartOptions)
        {
            isFirstFormatting = PreviousItem == null;
            var result = new StringBuilder();
            int columnCount = 0;
            // Each cell writes a space, its text and one pipe per spanned column, so a cell "A"
            // spanning two columns gives "| A||".
            result.Append('|');
            for (var i = 0; i < item.Count; i++)
            {
                var cell = item[i];
                result.Append(' ');
                // A cell whose RowIndex differs from the row's belongs to a row span from above
                // and is written empty, which keeps the columns aligned.
                result.Append(cell.RowIndex == item.RowIndex ? Format(cell.Text) : string.Empty);
                for (var span = 0; span < cell.ColumnSpan; span++)
                {
                    result.Append('|');
                }

                // This is overwritten on each pass, so it ends as the end column of the last cell:
                // a last cell at index 2 spanning 2 columns gives 4.
                columnCount = cell.ColumnSpan + cell.ColumnIndex;
            }

            // A later row of 2 columns under a 3-column header gets one more pipe. The header's
            // own count is never padded, and wider rows are not cut.
            if (!isFirstFormatting && columnCount < this.startColumns)
            {
                for (var i = columnCount; i < this.startColumns; i++)
                {
                    result.Append('|');
                }
            }

            result.AppendLine();
            if (isFirstFormatting)
            {
                startColumns = columnCount;
                result.Append('|');
                for (var i = 0; i < columnCount; i++)
                {
                    // One "--|" per column after the leading pipe makes the header separator row.
                    result.Append("--|");
                }

                result.AppendLine();
            }

            return result.ToString();
        }

        private static string Format(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            if (text.Contains(Environment.NewLine))
            {
                var result = new StringBuilder();
                using (var reader = new StringReader(text))
                {
                    var line = reader.ReadLine();
                    while (line != null)
                    {
                        // Lines are joined with single spaces, and an empty line adds only its
                        // separator, so "a", "", "b" become "a  b".
                        if (result.Length > 0)
                        {
                            result.Append(' ');
                        }

                        if (line != string.Empty)
                        {
                            result.Append(line);
                        }

                        line = reader.ReadLine();
                    }
                }

                // The joined text gets the same "\|" escaping below as text on a single line.
                text = result.ToString();
            }

            // Trim runs after escaping and drops spaces left at either end by the join.
            return text.Replace("|", "\\|").Trim();
        }

        #endregion
    }
}
