/*
 * Supplies the HTML list, table and text formatters. Every call returns a new instance, so state
 * such as open lists or an open table is not shared between the formatters it hands out.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters.Html
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class HtmlDocumentFormatter : DocumentFormatter
    {
        public override ListFormatter CreateListFormatter()
        {
            return new HtmlListFormatter();
        }

        public override TableFormatter CreateTableFormatter()
        {
            return new HtmlTableFormatter();
        }

        public override TextFormatter CreateTextFormatter()
        {
            return new HtmlTextFormatter();
        }
    }
}
