/*
 * Presents a slice of an IList without copying it, tracked as a start offset plus a length. The
 * setters clamp so the window ends within the source's count at the time of each call, and
 * trimming works through those setters.
 */
using System;
using System.Collections.Generic;

#nullable disable
/// <summary>
/// Represents a window over a range of elements of a general list.
/// </summary>
internal sealed class ListWindow<T>
{
    public ListWindow(IList<T> coll)
    {
        if (coll == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076872866));

        source = coll;

        // Start is set first so that SetLength clamps against offset zero.
        SetStart(0);
        SetLength(coll.Count);
    }

    public T GetItem(int index)
    {
        if (index < 0 || index >= Length())
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076872885));

        // The index is relative to the window, so it is shifted by the start offset.
        return source[Start() + index];
    }

    public void TrimStart(int i)
    {
        SetStart(Start() + i);
    }

    public void TrimEnd(int i)
    {
        SetEnd(End() - i);
    }

    public ListWindow<T> Clone()
    {
        // The copy shares the same source list, but its bounds move independently.
        return (ListWindow<T>)MemberwiseClone();
    }

    public T First()
    {
        return GetItem(0);
    }

    public bool HasItems()
    {
        return Length() > 0;
    }

    public T Last()
    {
        return GetItem(Length() - 1);
    }

    /// <summary>
    /// The index of first element in the window.
    /// </summary>
    public int Start()
    {
        return start;
    }

    public void SetStart(int value)
    {
        int oldEndIndex = End();

        // Start cannot pass the end, so it keeps the old end: with start 2 and end 7, SetStart(9)
        // gives start 7 and length 0.
        start = (value <= End() ? value : End());
        SetLength(oldEndIndex - start);
    }

    /// <summary>
    /// The index following last element in the window.
    /// </summary>
    public int End()
    {
        return start + Length();
    }

    public void SetEnd(int value)
    {
        SetLength(value < Start() ? 0 : value - start);
    }

    public int Length()
    {
        return length;
    }

    public void SetLength(int value)
    {
        // With a count of 10 and start 7, SetLength(5) yields 3.
        length = (Start() + value <= Source().Count ? value : Source().Count - Start());
    }

    public IList<T> Source()
    {
        return source;
    }

    private readonly IList<T> source;
    private int length;
    private int start;
}
