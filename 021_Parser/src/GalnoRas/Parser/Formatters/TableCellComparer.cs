using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// TableCellComparer: represents comparer between TableCell instances.
    /// </summary>
    public sealed class TableCellComparer : IComparer<TableCell>
    {
        /// <summary>
        /// Table cell comparer instance.
        /// </summary>
        public static readonly TableCellComparer Instance = new TableCellComparer();

        /// <summary>
        /// Compare instances by column indexes.
        /// </summary>
        /// <param name="x">Left cell.</param>
        /// <param name="y">Right cell.</param>
        /// <returns>Relative order of x and y.</returns>
        public int Compare(TableCell x, TableCell y)
        {
            // Nulls are rejected rather than ordered, so a list holding a null cell cannot be
            // sorted with this comparer.
            if (x == null || y == null)
            {
                throw new ArgumentNullException(x == null ? "x" : "y");
            }
            // Orders by column index only. Row and span are ignored, so cells in the same column
            // compare equal.
            return x.ColumnIndex.CompareTo(y.ColumnIndex);
        }
    }
}
