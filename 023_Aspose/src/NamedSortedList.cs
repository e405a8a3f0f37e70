/*
 * Sorted list keyed by strings, with ordinal key comparison unless the constructor receives false.
 */
using System.Collections.Generic;

internal sealed class NamedSortedList<TValue> : SortedList<string, TValue>
{
    public NamedSortedList() : this(true)
    {
    }

    public NamedSortedList(bool ordinal) : base(ordinal ? OrdinalComparers.Instance : InvariantComparers.Instance)
    {
    }
}
