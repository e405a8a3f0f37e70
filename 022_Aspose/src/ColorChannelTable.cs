/*
 * Wraps a short-pair record that defaults its two values to 3 and 1 when none are given. It also
 * declares per-entry arrays, totals and a sorted list, which neither constructor sets.
 */
using System.Collections.Generic;

internal sealed class ColorChannelTable : ShortPairRecord
{
    private int entryCount;
    private int[] indices;
    private int[] counts;
    private int[] offsets;
    private int[] lowValues;
    private int[] highValues;
    private int maxValue;
    internal int MinValue;
    internal int Sum;
    internal int Total;
    private System.Collections.SortedList entries = new System.Collections.SortedList();

    public ColorChannelTable(bqg source)
        : base(3, 1, source)
    {
    }

    public ColorChannelTable(ushort first, ushort second, bqg source)
        : base(first, second, source)
    {
    }
}
