/*
 * Orders table cells by column index only; TableRow uses this to keep its cells sorted left to
 * right.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Formatters
{
	#pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
 	public sealed class TableCellComparer : IComparer<TableCell>
    {
        public static readonly TableCellComparer Instance = new TableCellComparer();
        
		public int Compare(TableCell x, TableCell y)
        {
            if (x == null || y == null)
            {
                throw new ArgumentNullException(x == null ? nameof(x) : nameof(y));
            }

            // Cells in the same column compare equal, and List.Sort does not keep their relative
            // order.
            return x.ColumnIndex.CompareTo(y.ColumnIndex);
        }
    }
    #pragma warning restore 1591
}
