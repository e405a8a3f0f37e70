/*
 * Wraps an ElementSpec so lists of entries sort by avun() first and avxp() second. For example,
 * keys (2,5) against (2,3) compare as 1. A null argument compares as -1, so this entry sorts
 * before null; a non-SeriesEntry argument throws InvalidCastException.
 */
using System;
using System.Diagnostics;

internal sealed class SeriesEntry : IComparable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never), Tracked]
    private ElementSpec item;

    internal SeriesEntry(ElementSpec item)
    {
        this.item = item;
    }

    internal ElementSpec GetItem()
    {
        return this.item;
    }

    internal int GetSecondaryKey()
    {
        return this.item.avxp();
    }

    internal int GetPrimaryKey()
    {
        return this.item.avun();
    }

    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return -1;
        }
        SeriesEntry other = (SeriesEntry) obj;
        if ((this.GetPrimaryKey() == other.GetPrimaryKey()) && (this.GetSecondaryKey() == other.GetSecondaryKey()))
        {
            return 0;
        }
        if (this.GetPrimaryKey() > other.GetPrimaryKey())
        {
            return 1;
        }
        if (this.GetPrimaryKey() < other.GetPrimaryKey())
        {
            return -1;
        }
        if (this.GetSecondaryKey() > other.GetSecondaryKey())
        {
            return 1;
        }
        return -1;
    }
}
