/*
 * Orders table cells by the value GetColumn returns, through one shared instance; a null cell
 * throws, naming x when both are null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SortKeyComparer : IComparer<TableCell>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly SortKeyComparer Instance = new SortKeyComparer();

    public int Compare(TableCell x, TableCell y)
    {
        if (x == null || y == null)
        {
            throw new ArgumentNullException(x == null ? "x" : "y");
        }
        return x.GetColumn().CompareTo(y.GetColumn());
    }
}
