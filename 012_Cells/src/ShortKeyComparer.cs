/*
 * Orders two ValueEntry objects by comparing their Code values with CompareTo.
 */
using System;
using System.Collections;

internal sealed class ShortKeyComparer : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        return ((ValueEntry) x).Code.CompareTo(((ValueEntry) y).Code);
    }
}
