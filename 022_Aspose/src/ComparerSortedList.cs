/*
 * SortedList whose comparer is OrdinalStringComparer.Instance by default, or afk.iuo when
 * constructed with false.
 */
using System.Collections;

#pragma warning disable 108

internal sealed class ComparerSortedList : SortedList
{
    public ComparerSortedList() : this(true)
    {
    }

    public ComparerSortedList(bool useOrdinal) : base(useOrdinal ? ((IComparer)OrdinalStringComparer.Instance) : afk.iuo)
    {
    }
}

#pragma warning restore 108
