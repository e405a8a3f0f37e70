/*
 * Orders CellData by GetIndex with nulls first and two nulls equal; a non-CellData argument fails
 * the cast.
 */
using System;
using System.Collections;

internal sealed class SortKeyComparer : IComparer
{
    int IComparer.Compare (object a, object b)
    {
        if ((a == null) && (b == null))
        {
            return 0;
        }

        if (a == null)
        {
            return -1;
        }

        if (b == null)
        {
            return 1;
        }
        CellData row1 = (CellData)a;
        CellData row2 = (CellData)b;
        return row1.GetIndex ().CompareTo (row2.GetIndex ());
    }
}
