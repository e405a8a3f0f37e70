/*
 * Stores inclusive integer ranges in packed form: each start is kept minus the total length of the
 * earlier ranges, and last is the combined length minus one. Shift undoes the packing, so it
 * returns every range moved by delta. For 5..7 and 10..11, the starts are 5 and 7, the gaps 2 and
 * 4, last is 4, and Shift(1) gives 6..8 and 11..12.
 */
using System.Collections.Generic;

internal struct RangeMap
{
    private int origin;
    private int last;
    private int offset;
    private int[] ends;
    private int[] starts;
    private int[] gaps;

    internal RangeMap(int origin, IList<IntRange2> ranges)
        : this()
    {
        SetOrigin(origin);
        SetOffset(0);

        SetStarts(new int[ranges.Count]);
        SetEnds(new int[ranges.Count]);
        SetGaps(new int[ranges.Count]);

        for (int i = 0; i < ranges.Count; i++)
        {
            IntRange2 range = ranges[i];
            int gap = range.Start - GetOffset();
            SetOffset(GetOffset() + (range.End - range.Start + 1));
            GetStarts()[i] = gap;
            GetEnds()[i] = range.End;
            GetGaps()[i] = range.End - gap;
        }

        SetLast(GetOffset() - 1);
    }

    internal int GetOrigin()
    {
        return origin;
    }

    internal void SetOrigin(int value)
    {
        origin = value;
    }

    internal int GetLast()
    {
        return last;
    }

    internal void SetLast(int value)
    {
        last = value;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int value)
    {
        offset = value;
    }

    internal int[] GetEnds()
    {
        return ends;
    }

    internal void SetEnds(int[] value)
    {
        ends = value;
    }

    internal int[] GetStarts()
    {
        return starts;
    }

    internal void SetStarts(int[] value)
    {
        starts = value;
    }

    internal int[] GetGaps()
    {
        return gaps;
    }

    internal void SetGaps(int[] value)
    {
        gaps = value;
    }

    internal IntRange2[] Shift(int delta)
    {
        IntRange2[] ranges = new IntRange2[GetEnds().Length];
        IntRange2 range = default(IntRange2);

        for (int i = 0; i < GetEnds().Length; i++)
        {
            range.End = GetEnds()[i] + delta;
            // Adding the previous gap plus one restores the lengths the constructor subtracted.
            range.Start = GetStarts()[i] + delta + (i <= 0 ? 0 : GetGaps()[i - 1] + 1);

            ranges[i] = range;
        }

        return ranges;
    }
}
