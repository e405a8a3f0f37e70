/*
 * Base for keys ordered first by PrimaryRank, then by SecondaryRank, then by the subclass's
 * CompareDetail. Subclasses also write themselves to a SegmentJoiner and report their size.
 */
using System;
using System.Diagnostics;

internal abstract class OrderedKey : ByteIterator, IComparable<OrderedKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected internal readonly int PrimaryRank;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected internal readonly int SecondaryRank;

    protected internal OrderedKey(int p2, int p1)
    {
        this.PrimaryRank = p2;
        this.SecondaryRank = p1;
    }

    protected internal abstract int CompareDetail(OrderedKey p1);

    public abstract void WriteTo(SegmentJoiner p1);

    public abstract int GetSize();

    public int CompareTo(OrderedKey other)
    {
        // Any key sorts after null.
        if (other == null)
        {
            return 1;
        }

        if (this.PrimaryRank != other.PrimaryRank)
        {
            // Only the sign matters; for example, rank 3 against rank 5 gives -2.
            return this.PrimaryRank - other.PrimaryRank;
        }

        if (this.SecondaryRank != other.SecondaryRank)
        {
            return this.SecondaryRank - other.SecondaryRank;
        }

        return this.CompareDetail(other);
    }
}
