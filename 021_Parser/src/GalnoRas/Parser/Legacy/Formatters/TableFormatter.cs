/*
 * Abstract base for formatters of table rows that gives each instance its own column width
 * collection. Subclasses supply CloseTable, which returns a string.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    #pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class TableFormatter : DocumentPartFormatter<TableRow>
    {		
		public TableColumnWidthCollection ColumnWidthCollection { get; }

		[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
		public abstract string CloseTable();

		protected TableFormatter()
        {
            this.ColumnWidthCollection = new TableColumnWidthCollection();
        }
    }
    #pragma warning restore 1591
}
