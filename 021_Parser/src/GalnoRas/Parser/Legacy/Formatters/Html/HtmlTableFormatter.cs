/*
 * Renders table rows as HTML, one row per call. The table is opened before the first row, and the
 * base class's remembered item tells whether a table is already open. CloseTable ends the table
 * and resets that state for the next one.
 */
using System;
using System.Text;

namespace GalnoRas.Parser.Legacy.Formatters.Html
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class HtmlTableFormatter : TableFormatter
    {
        public override string CloseTable()
        {
            // If no row has been formatted since the last reset, no table is open and there is
            // nothing to close.
            if (IsEmpty)
            {
                return string.Empty;
            }

            Reset();
            return StringResources.Get(-1213575918);
        }

        protected override string FormatText(TableRow item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder builder = new StringBuilder();
            if (IsEmpty)
            {
                builder.Append(StringResources.Get(-1213575903));
            }

            builder.Append(StringResources.Get(-1213575878));
            for (int i = 0; i < item.Count; i++)
            {
                TableCell cell = item[i];
                // Cells whose RowIndex differs from the row's are skipped, so a cell listed under
                // several rows is written only in the row that matches its own index.
                if (cell.RowIndex == item.RowIndex)
                {
                    builder.Append(StringResources.Get(-1213575483));
                    // Span attributes are written only for values greater than 1.
                    if (cell.RowSpan > 1)
                    {
                        builder.AppendFormat(StringResources.Get(-1213575473), cell.RowSpan);
                    }

                    if (cell.ColumnSpan > 1)
                    {
                        builder.AppendFormat(StringResources.Get(-1213575452), cell.ColumnSpan);
                    }

                    // Null or empty text gets a fixed placeholder instead of the text format.
                    if (string.IsNullOrEmpty(cell.Text))
                    {
                        builder.Append(StringResources.Get(-1213575431));
                    }
                    else
                    {
                        builder.AppendFormat(StringResources.Get(-1213575550), cell.Text);
                    }
                }
            }

            builder.Append(StringResources.Get(-1213575534));
            return builder.ToString();
        }
    }
}
