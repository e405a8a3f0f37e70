/// <summary>
/// Locates positions and ranges within an ordered set of indexes.
/// </summary>
/// <remarks><para>For internal use only.</para></remarks>
/// <module>GridDesktop/.NET</module>
internal abstract class IndexRangeFinder : CursorContext
{
    public abstract int Count();

    public abstract int IndexOf(int index);

    /// <summary>
    /// Callers below read a negative result r as a miss and recover the insertion position as -r -
    /// 1, so -3 means position 2.
    /// </summary>
    public abstract int LowerBound(int index);

    public abstract int SearchRange(int index, int hint);

    public abstract int SearchRangeFrom(int index, int from, int direction);

    public abstract bool Contains(int index);

    public abstract int FindRange(int index, int count);

    public abstract int UpperBound(int index);

    public abstract int CountAt(int index);

    /// <summary>
    /// Called with -1 to get the first position (last = false) or the last position (last = true);
    /// the methods below treat a negative result as an empty set.
    /// </summary>
    public abstract int FindBound(int index, bool last);

    public abstract Cursor GetFullRange();

    public abstract Cursor FindRangeBounded(int first, int last, bool flag);

    public abstract int Position();

    public abstract void SetCursor(int index);

    public abstract void SetCursorRange(int first, int last);

    public abstract int CountBetween(int first, int last);

    public abstract int IndexBetween(int first, int last);

    public abstract void InsertAt(int position, int value);

    public abstract void RemoveAt(int index);

    public abstract bool TryMatch(int first, int last);

    public virtual void OnChanged(IItemStore store)
    {
    }

    /// <summary>
    /// Finds the first and last positions of indexes in start..end, where a negative start or end
    /// leaves that side open. bounds is both input and output: entries above -1 (bounds[1] only
    /// when it lies beyond pre) are passed to SearchRange as hints, and on success they are
    /// overwritten with the found positions. Returns false, leaving bounds unchanged, when start
    /// &gt; end, the set is empty, or nothing falls in the range.
    /// </summary>
    public bool TryFindRange(int start, int end, int[] bounds)
    {
        int pre, suf;
        if (start < 0)
        {
            pre = FindBound(-1, false);
            if (pre < 0) return false;
        }
        else
        {
            if (start > end && end > -1)
                return false;

            if (bounds[0] > -1)
                pre = SearchRange(start, bounds[0]);
            else
                pre = LowerBound(start);
        }

        if (end < 0)
        {
            suf = FindBound(-1, true);
            if (suf < 0) return false;
            // A missing start still opens the range at its insertion position; the range is empty
            // if the last position lies before it.
            if (pre < 0) pre = -pre - 1;
            if (suf < pre) return false;
        }
        else if (start == end)
        {
            // A single-index range needs that index to be present.
            if (pre < 0) return false;
            suf = pre;
        }
        else if (pre < 0)
        {
            // start is missing, so its insertion position is decoded and end is searched from
            // there, with the hint when it lies beyond pre.
            pre = -pre - 1;
            if (bounds[1] > pre)
                suf = SearchRange(end, bounds[1]);
            else
                suf = SearchRangeFrom(end, pre, -1);
            if (suf < 0)
            {
                // end is missing, so its insertion position is mapped through FindBound(..., true)
                // to a last position; a result before pre means the range is empty.
                suf = FindBound(-suf - 1, true);
                if (suf < pre) return false;
            }
        }
        else if (start < 0)
        {
            if (bounds[1] > pre)
                suf = SearchRange(end, bounds[1]);
            else
                suf = LowerBound(end);
            if (suf < 0)
            {
                suf = FindBound(-suf - 1, true);
                if (suf < pre) return false;
            }
        }
        else if (bounds[1] > pre)
        {
            suf = SearchRange(end, bounds[1]);
            if (suf < 0)
            {
                suf = FindBound(-suf - 1, true);
            }
        }
        else
        {
            // When FindBound(pre, false) is negative the range holds only pre; otherwise end is
            // searched from that position.
            suf = FindBound(pre, false);
            if (suf < 0) suf = pre;
            else
            {
                suf = SearchRangeFrom(end, suf, -1);
                if (suf < 0)
                {
                    suf = FindBound(-suf - 1, true);
                }
            }
        }

        bounds[0] = pre;
        bounds[1] = suf;
        return true;
    }

    /// <summary>
    /// Uses the same resolution as TryFindRange but without hints, returning null wherever that
    /// method returns false. Two negative bounds ask FindRangeBounded for the whole set, and the
    /// found positions go through BuildRange, which subclasses can override to use the raw start
    /// and end as well.
    /// </summary>
    public Cursor ResolveRange(int start, int end, bool flag)
    {
        int pre, suf;
        if (start < 0)
        {
            if (end < 0) return FindRangeBounded(-1, -1, flag);
            pre = FindBound(-1, false);
            if (pre < 0) return null;
        }
        else
        {
            if (start > end && end > -1)
                return null;
            pre = LowerBound(start);
        }

        if (end < 0)
        {
            suf = FindBound(-1, true);
            if (pre < 0)
            {
                if (suf < 0) return null;
                pre = -pre - 1;
            }
            if (suf < pre) return null;
        }
        else if (start == end)
        {
            if (pre < 0) return null;
            suf = pre;
        }
        else if (pre < 0)
        {
            pre = -pre - 1;
            suf = SearchRangeFrom(end, pre, -1);
            if (suf < 0)
            {
                suf = FindBound(-suf - 1, true);
                if (suf < pre) return null;
            }
        }
        else if (start < 0)
        {
            suf = LowerBound(end);
            if (suf < 0)
            {
                suf = FindBound(-suf - 1, true);
                if (suf < pre) return null;
            }
        }
        else
        {
            suf = FindBound(pre, false);
            if (suf < 0) suf = pre;
            else
            {
                suf = SearchRangeFrom(end, suf, -1);
                if (suf < 0)
                {
                    suf = FindBound(-suf - 1, true);
                }
            }
        }

        return BuildRange(start, pre, end, suf, flag);
    }

    /// <summary>
    /// The default ignores start and end and builds the cursor from the positions alone.
    /// </summary>
    public virtual Cursor BuildRange(int start, int first, int end, int last, bool flag)
    {
        return FindRangeBounded(first, last, flag);
    }

    /// <summary>
    /// Counts indexes in start..end by the same resolution: both bounds open returns Count(), a
    /// single index gives 0 or 1, and otherwise IndexBetween(pre, suf) supplies the number.
    /// </summary>
    public int CountMatches(int start, int end)
    {
        int pre, suf;
        if (start < 0)
        {
            if (end < 0) return Count();
            pre = FindBound(-1, false);
            if (pre < 0) return 0;
        }
        else
        {
            pre = LowerBound(start);
        }

        if (end < 0)
        {
            suf = FindBound(-1, true);
            if (pre < 0)
            {
                if (suf < 0) return 0;
                pre = -pre - 1;
            }
            if (suf < pre) return 0;
            // A single remaining position counts as 1 without calling IndexBetween.
            if (suf == pre) return 1;
        }
        else
        {
            if (start == end)
            {
                return (pre < 0) ? 0 : 1;
            }
            if (pre < 0)
            {
                pre = -pre - 1;
                suf = SearchRangeFrom(end, pre, -1);
                if (suf < 0)
                {
                    suf = FindBound(-suf - 1, true);
                    if (suf < pre) return 0;
                }
            }
            else if (start < 0)
            {
                suf = LowerBound(end);
                if (suf < 0)
                {
                    suf = FindBound(-suf - 1, true);
                    if (suf < pre) return 0;
                }
            }
            else
            {
                suf = FindBound(pre, false);
                // start is present and FindBound(pre, false) is negative, so only that one index
                // is counted.
                if (suf < 0) return 1;
                suf = SearchRangeFrom(end, suf, -1);
                if (suf < 0)
                {
                    suf = FindBound(-suf - 1, true);
                }
            }
        }

        return IndexBetween(pre, suf);
    }

    /// <summary>
    /// Resolves start..end like ResolveRange and returns CountBetween(pre, suf), or 0 when the
    /// range is empty.
    /// </summary>
    public int PositionOf(int start, int end)
    {
        int pre, suf;
        if (start < 0)
        {
            if (end < 0)
            {
                // With both bounds open, the count is read before RemoveAt(-1) runs, and that
                // earlier count is returned.
                int count = Count();
                RemoveAt(-1);
                return count;
            }
            pre = FindBound(-1, false);
            if (pre < 0) return 0;
        }
        else
        {
            pre = LowerBound(start);
        }

        if (end < 0)
        {
            suf = FindBound(-1, true);
            if (pre < 0)
            {
                if (suf < 0) return 0;
                pre = -pre - 1;
            }
            if (suf < pre) return 0;
        }
        else if (start == end)
        {
            if (pre < 0) return 0;
            suf = pre;
        }
        else if (pre < 0)
        {
            pre = -pre - 1;
            suf = SearchRangeFrom(end, pre, -1);
            if (suf < 0)
            {
                suf = FindBound(-suf - 1, true);
                if (suf < pre) return 0;
            }
        }
        else if (start < 0)
        {
            suf = LowerBound(end);
            if (suf < 0)
            {
                suf = FindBound(-suf - 1, true);
                if (suf < pre) return 0;
            }
        }
        else
        {
            suf = FindBound(pre, false);
            if (suf < 0) suf = pre;
            else
            {
                suf = SearchRangeFrom(end, suf, -1);
                if (suf < 0)
                {
                    suf = FindBound(-suf - 1, true);
                }
            }
        }

        return CountBetween(pre, suf);
    }

    /// <summary>
    /// Inserts value at the position LowerBound reports for index. A miss is decoded as -r - 1, so
    /// for r = -3 the value goes to position 2, and a found index inserts at its own position.
    /// </summary>
    public void InsertSorted(int index, int value)
    {
        int position = LowerBound(index);
        if (position < 0) position = -position - 1;
        InsertAt(position, value);
    }
}
