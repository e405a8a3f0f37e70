/*
 * A half-open integer interval runs from start up to but not including end, and can be built from
 * a PageNode's bounds or extent. Several methods are aliases that return the same start, end or
 * length. Overlaps drives Subtract, which removes a list of intervals and returns the remaining
 * pieces.
 */
using System.Collections.Generic;

internal sealed class Span
{
    /// <summary>
    /// There is no check that start is at most end, and a reversed pair gives a negative length.
    /// </summary>
    internal Span(int start, int end)
    {
        this.end = end;
        this.start = start;
    }

    internal static Span Empty = new Span(0, 0);

    /// <summary>
    /// Starts at 0, with a length of the row's egza() minus its clcp().
    /// </summary>
    internal static Span OfExtent(PageNode cellsRow)
    {
        return new Span(0, cellsRow.egza() - cellsRow.clcp());
    }

    internal static Span OfBounds(PageNode cellsRow)
    {
        return new Span(cellsRow.agky(), cellsRow.egyz());
    }

    internal int GetStart()
    {
        return start;
    }

    internal int GetEnd()
    {
        return end;
    }

    /// <summary>
    /// Length of the interval.
    /// </summary>
    internal int GetLength()
    {
        return this.GetEnd() - this.GetStart();
    }

    internal int StartOf()
    {
        return this.GetStart();
    }

    /// <summary>
    /// Returns the index of the first contained element.
    /// </summary>
    internal int BeginOffset()
    {
        return this.GetStart();
    }

    /// <summary>
    /// Returns the index of the element next to the last one.
    /// </summary>
    internal int EndOf()
    {
        return this.GetEnd();
    }

    /// <summary>
    /// Length of the interval.
    /// </summary>
    internal int Width()
    {
        return GetLength();
    }

    /// <summary>
    /// Index of the first contained cell.
    /// </summary>
    internal int FirstPosition()
    {
        return this.GetStart();
    }

    /// <summary>
    /// Index of the cell next to the last contained one.
    /// </summary>
    internal int LastPosition()
    {
        return this.GetEnd();
    }

    /// <summary>
    /// Length of the interval.
    /// </summary>
    internal int Extent()
    {
        return GetLength();
    }

    internal bool IsEmpty()
    {
        return this.GetEnd() == this.GetStart();
    }

    /// <summary>
    /// The comparisons are strict, so spans that only touch, such as [0,5) and [5,8), do not
    /// overlap.
    /// </summary>
    internal bool Overlaps(Span interval)
    {
        return this.GetStart() < interval.GetEnd() && this.GetEnd() > interval.GetStart();
    }

    /// <summary>
    /// True when this span lies inside the argument, not the reverse: [2,4).Contains([0,10)) is
    /// true.
    /// </summary>
    internal bool Contains(Span interval)
    {
        return interval.GetStart() <= this.GetStart() && this.GetEnd() <= interval.GetEnd();
    }

    internal Span Shift(int offset)
    {
        return new Span(this.GetStart() + offset, this.GetEnd() + offset);
    }

    /// <summary>
    /// Each cut replaces every overlapping piece with its parts left and right of the cut, and
    /// pieces stay in order. For example, [0,10) minus [3,5) and [7,8) gives [0,3), [5,7), [8,10).
    /// No cuts returns this span itself, and full cover returns an empty list.
    /// </summary>
    internal IList<Span> Subtract(IList<Span> intervals)
    {
        var result = new List<Span>();
        result.Add(this);

        foreach (Span cut in intervals)
        {
            var newResult = new List<Span>();
            foreach (Span x in result)
            {
                if (x.Overlaps(cut))
                {
                    if (cut.GetStart() > x.GetStart())
                        newResult.Add(new Span(x.GetStart(), cut.GetStart()));

                    if (cut.GetEnd() < x.GetEnd())
                        newResult.Add(new Span(cut.GetEnd(), x.GetEnd()));
                }
                else
                    newResult.Add(x);
            }

            result = newResult;
        }

        return result;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is Span))
            return false;

        Span other = (Span)obj;
        return other.GetStart() == this.GetStart() && other.GetEnd() == this.GetEnd();
    }

    public override int GetHashCode()
    {
        // Multiplication wraps in an unchecked context, and start is scaled before the XOR with
        // end.
        return this.GetStart().GetHashCode() * 397 ^ this.GetEnd().GetHashCode();
    }

    private readonly int start;
    private readonly int end;
}
