using System;
using System.Collections;

internal sealed class MixedValueComparer : IComparer
{
    /// <summary>
    /// When true the order is ascending; every branch builds descending order by swapping the
    /// operands or flipping the fixed sign, not by negating a result.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ascending;

    /// <summary>
    /// Maps a string to a boxed int rank; the values must be ints, because each rank is unboxed
    /// with an (int) cast.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Hashtable ranks;

    /// <summary>
    /// Stores the table reference itself, so later edits to the table change comparisons; it must
    /// be non-null, because Count is read whenever two strings meet.
    /// </summary>
    internal MixedValueComparer(bool ascending, Hashtable ranks)
    {
        this.ascending = ascending;
        this.ranks = ranks;
    }

    public int Compare(object a, object b)
    {
        if (a is string)
        {
            if (b is string)
            {
                // With an empty table no lookups happen and the strings are ordered by
                // string.CompareTo alone.
                if (this.ranks.Count != 0)
                {
                    // The Hashtable indexer returns null for a missing key, which marks that
                    // string as unranked.
                    object rankA = this.ranks[a];
                    object rankB = this.ranks[b];
                    if (rankA != null && rankB != null)
                    {
                        return (!this.ascending) ? ((int)rankB).CompareTo((int)rankA) : ((int)rankA).CompareTo((int)rankB);
                    }
                    // When ascending, a ranked string sorts ahead of an unranked one. Example with
                    // ranks {High:0, Low:1}: Low against High gives 1.CompareTo(0) = 1, and Low
                    // against an unranked Apple gives -1.
                    return (rankA != null && rankB == null) ? ((!this.ascending) ? 1 : (-1)) : ((rankA == null && rankB != null) ? ((!this.ascending) ? (-1) : 1) : ((!this.ascending) ? ((string)b).CompareTo((string)a) : ((string)a).CompareTo((string)b)));
                }
                return (!this.ascending) ? ((string)b).CompareTo((string)a) : ((string)a).CompareTo((string)b);
            }
            // When ascending, a string follows every number and every non-null object of an
            // unrecognised type, and precedes DateTime and null.
            return (b is double) ? ((!this.ascending) ? (-1) : 1) : ((!(b is int) && !(b is long)) ? ((!(b is DateTime)) ? ((b != null) ? ((!this.ascending) ? (-1) : 1) : ((!this.ascending) ? 1 : (-1))) : ((!this.ascending) ? 1 : (-1))) : ((!this.ascending) ? (-1) : 1));
        }
        if (a is double)
        {
            return (!(b is string)) ? ((!(b is double) && !(b is int) && !(b is long)) ? ((!(b is DateTime)) ? ((b != null) ? ((!this.ascending) ? (-1) : 1) : ((!this.ascending) ? 1 : (-1))) : ((!this.ascending) ? 1 : (-1))) : ((!(b is double)) ? ((!(b is int)) ? ((!this.ascending) ? this.ToDouble((long)b).CompareTo((double)a) : ((double)a).CompareTo(this.ToDouble((long)b))) : ((!this.ascending) ? this.ToDouble((int)b).CompareTo((double)a) : ((double)a).CompareTo(this.ToDouble((int)b)))) : ((!this.ascending) ? ((double)b).CompareTo((double)a) : ((double)a).CompareTo((double)b)))) : ((!this.ascending) ? 1 : (-1));
        }
        if (a is long)
        {
            if (b is string)
            {
                return (!this.ascending) ? 1 : (-1);
            }
            if (b is double)
            {
                return (!this.ascending) ? ((double)b).CompareTo(this.ToDouble((long)a)) : this.ToDouble((long)a).CompareTo((double)b);
            }
            if (b is long)
            {
                return (!this.ascending) ? this.ToDouble((long)b).CompareTo(this.ToDouble((long)a)) : this.ToDouble((long)a).CompareTo(this.ToDouble((long)b));
            }
            if (b is int)
            {
                return (!this.ascending) ? this.ToDouble((int)b).CompareTo(this.ToDouble((long)a)) : this.ToDouble((long)a).CompareTo(this.ToDouble((int)b));
            }
            if (b is DateTime)
            {
                return (!this.ascending) ? 1 : (-1);
            }
            if (b != null)
            {
                return (!this.ascending) ? (-1) : 1;
            }
            return (!this.ascending) ? 1 : (-1);
        }
        if (a is int)
        {
            if (b is string)
            {
                return (!this.ascending) ? 1 : (-1);
            }
            if (b is double)
            {
                return (!this.ascending) ? ((double)b).CompareTo(this.ToDouble((int)a)) : this.ToDouble((int)a).CompareTo((double)b);
            }
            if (b is long)
            {
                return (!this.ascending) ? this.ToDouble((long)b).CompareTo(this.ToDouble((int)a)) : this.ToDouble((int)a).CompareTo(this.ToDouble((long)b));
            }
            // Only an int against an int is compared without conversion.
            if (b is int)
            {
                return (!this.ascending) ? ((int)b).CompareTo((int)a) : ((int)a).CompareTo((int)b);
            }
            if (b is DateTime)
            {
                return (!this.ascending) ? 1 : (-1);
            }
            if (b != null)
            {
                return (!this.ascending) ? (-1) : 1;
            }
            return (!this.ascending) ? 1 : (-1);
        }
        // When ascending, DateTime sorts after every other non-null kind; only null follows it.
        if (a is DateTime)
        {
            if (b is string)
            {
                return (!this.ascending) ? (-1) : 1;
            }
            if (b is double)
            {
                return (!this.ascending) ? (-1) : 1;
            }
            if (b is long)
            {
                return (!this.ascending) ? (-1) : 1;
            }
            if (b is int)
            {
                return (!this.ascending) ? (-1) : 1;
            }
            if (b is DateTime)
            {
                return (!this.ascending) ? ((DateTime)b).CompareTo((DateTime)a) : ((DateTime)a).CompareTo((DateTime)b);
            }
            if (b != null)
            {
                return (!this.ascending) ? (-1) : 1;
            }
            return (!this.ascending) ? 1 : (-1);
        }
        // Values of unrecognised types tie with each other. When ascending they precede every
        // recognised kind and null.
        if (a != null)
        {
            if (b != null && !(b is string) && !(b is double) && !(b is long) && !(b is int) && !(b is DateTime))
            {
                return 0;
            }
            return (!this.ascending) ? 1 : (-1);
        }
        // Null ties with null and sorts after every non-null value when ascending.
        if (b == null)
        {
            return 0;
        }
        if (!this.ascending)
        {
            return -1;
        }
        return 1;
    }

    /// <summary>
    /// Converts by formatting the integer as text and parsing it back with ColorCodec.ParseDouble,
    /// not by a cast.
    /// </summary>
    private double ToDouble(int value)
    {
        return ColorCodec.ParseDouble(ColorCodec.ToIntText(value));
    }

    /// <summary>
    /// Same text round trip for a long, with the text formatted by StringConverter.LongToText.
    /// </summary>
    private double ToDouble(long value)
    {
        return ColorCodec.ParseDouble(StringConverter.LongToText(value));
    }
}
