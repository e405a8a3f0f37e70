/*
 * A forward cursor over a read-only list that begins at a chosen start index. Position runs from
 * start up to Count: it is the index of the next item to read, and position minus one is the item
 * last read. Reading past the end returns the end sentinel and looking before the start returns
 * the begin sentinel, so neither throws. Skip moves forward, Rewind moves back but not past start,
 * and Current and PeekRelative look relative to the last read item.
 */
using System;
using System.Collections.Generic;

internal abstract class SequenceCursor<T>
{
    private int position;
    private readonly int start;
    private readonly IReadOnlyList<T> items;
    private readonly T beginSentinel;
    private readonly T endSentinel;

    /// <summary>
    /// Needs a list that IsEmptySequence does not report as empty and a start below items.Count; a
    /// cursor never begins at the end.
    /// </summary>
    protected SequenceCursor( IReadOnlyList<T> items, int start, T beginSentinel, T endSentinel )
    {
        if (EnumerableExtensions.IsEmptySequence( items ))
            throw new ArgumentException( StringTable.Lookup( 678603599 ), StringTable.Lookup( 678603430 ) );
        this.items = items;
        if (start >= items.Count)
            throw new ArgumentOutOfRangeException( StringTable.Lookup( 678603443 ), start, string.Format( StringTable.Lookup( 678603400 ), start, items.Count ) );
        position = this.start = start;
        this.beginSentinel = beginSentinel;
        this.endSentinel = endSentinel;
    }

    protected SequenceCursor( IReadOnlyList<T> items, T beginSentinel, T endSentinel ) : this( items, 0, beginSentinel, endSentinel )
    {
    }

    public T GetBeginSentinel()
    {
        return beginSentinel;
    }

    public T GetEndSentinel()
    {
        return endSentinel;
    }

    public IReadOnlyList<T> GetItems()
    {
        return items;
    }

    public bool IsAtStart()
    {
        return position == start;
    }

    public int GetStartIndex()
    {
        return start;
    }

    public bool IsAtEnd()
    {
        return position == items.Count;
    }

    public int GetPreviousIndex()
    {
        if (IsAtStart())
            return -1;
        return position - 1;
    }

    public int GetNextIndex()
    {
        if (IsAtEnd())
            return -1;
        return position;
    }

    /// <summary>
    /// Counts items consumed since start; it equals position minus start in every branch, including
    /// at the end, where position is items.Count.
    /// </summary>
    public int GetSpan()
    {
        if (IsAtStart())
            return 0;
        if (IsAtEnd())
            return items.Count - start;
        return position - start;
    }

    public T Read()
    {
        if (IsAtEnd())
            return GetEndSentinel();
        T item = items[position];
        position++;
        return item;
    }

    /// <summary>
    /// A jump that lands on or past the end clamps to the end and returns false. With Count 5 and
    /// position 2, Skip(3) reaches 5, so the cursor sits at the end and returns false. Skip(0)
    /// before the end returns true without moving.
    /// </summary>
    public bool Skip( int count )
    {
        if (count < 0)
            throw new ArgumentOutOfRangeException( StringTable.Lookup( 678603473 ) );
        if (IsAtEnd())
            return false;
        if (position + count >= items.Count)
        {
            position = items.Count;
            return false;
        }
        position += count;
        return true;
    }

    internal T Current()
    {
        if (IsAtStart())
            return GetBeginSentinel();
        return items[position - 1];
    }

    /// <summary>
    /// Offsets are measured from the last read item, items[position - 1]. With start 0 and position
    /// 3, offset -2 checks span 3 + (-2) = 1 and returns items[0], while offset -3 gives 0 and
    /// returns the begin sentinel. Offset 2 returns items[4] if Count is above 4, otherwise the end
    /// sentinel.
    /// </summary>
    internal T PeekRelative( int offset )
    {
        if (offset == 0)
            return Current();
        if (offset < 0)
        {
            if (IsAtStart() || GetSpan() + offset < 1)
                return GetBeginSentinel();
            return items[GetPreviousIndex() + offset];
        }
        if (IsAtEnd() || position - 1 + offset >= items.Count)
            return GetEndSentinel();
        return items[position - 1 + offset];
    }

    /// <summary>
    /// Moves back by count but never before start, and returns how far it actually moved. With
    /// start 1 and position 4, Rewind(5) clamps the target -1 to 1 and returns 3.
    /// </summary>
    internal int Rewind( int count )
    {
        if (count < 0)
            throw new ArgumentOutOfRangeException( StringTable.Lookup( 678603310 ) );
        if (count == 0 || IsAtStart())
            return 0;
        int previous = position;
        int target = previous - count;
        if (target <= start)
            target = start;
        position = target;
        return previous - target;
    }
}
