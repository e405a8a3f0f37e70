namespace GalnoRas.Parser.Formatters.Html
{
    using System.Text;

    /// <summary>
    /// Represents an HTML formatter of table rows.
    /// </summary>
    public sealed class HtmlTableFormatter : TableFormatter
    {
        /// <summary>
        /// Performs formatting logic.
        /// </summary>
        /// <param name="item">Document part object to be formatted.</param>
        /// <param name="documentPartOptions">Document part formatting options.</param>
        /// <returns>Formatted document part.</returns>
        protected override string FormatText(TableRow item, DocumentPartOptions documentPartOptions)
        {
            StringBuilder sb = new StringBuilder();

            if (this.IsEmpty)
            {
                sb.Append("<table>");
            }

            sb.Append("<tr>");
            for (int i = 0; i < item.Count; ++i)
            {
                TableCell cell = item[i];
                if (cell.RowIndex == item.RowIndex)
                {
                    sb.Append("<td ");
                    if (cell.RowSpan > 1)
                    {
                        sb.AppendFormat("rowspan=\"{0}\" ", cell.RowSpan);
                    }

                    if (cell.ColumnSpan > 1)
                    {
                        sb.AppendFormat("colspan=\"{0}\" ", cell.ColumnSpan);
                    }

                    if (string.IsNullOrEmpty(cell.Text))
                    {
                        sb.Append("/>");
                    }
                    else
                    {
                        sb.AppendFormat(">{0}</td>", cell.Text);
                    }
                }
            }

            sb.Append("</tr>");
            return sb.ToString();
        }

        /// <summary>
        /// Performs formatted text completion activities.
        /// </summary>
        /// <returns>A part of formatted document that must be added at the end of the formatted text.</returns>
        public override string CloseTable()
        {
            if (this.IsEmpty)
            {
                return string.Empty;
            }

            this.Reset();
            return "</table>";
        }
    }
}
