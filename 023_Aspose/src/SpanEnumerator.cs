/*
 * Enumerates slices of a list between two offsets. The actual stepping is done by a cursor that is
 * chosen once, from the source type, in the constructor. The object is both the enumerable and its
 * own enumerator, because GetEnumerator returns this, so it supports a single pass at a time.
 * MoveNext, Reset and Dispose are forwarded to the cursor. The cursor receives this instance, and
 * SetCurrent is the public way to update Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SpanEnumerator<T> : IEnumerable<ArraySlice<T>>, IEnumerator<ArraySlice<T>>, IDisposable
{
    public readonly ImageRegion Owner;

    public readonly long StartOffset;

    public readonly long EndOffset;

    public readonly bool Forward;

    public readonly bool Reversed;

    public readonly bool IsFullRange;

    private readonly BV<T> cursor;

    object IEnumerator.Current => Current;

    public ArraySlice<T> Current { get; private set; }

    public SpanEnumerator(IList<T> items, ImageRegion owner, long start, long end, bool forward, bool reversed)
    {
        this.Owner = owner;
        this.StartOffset = start;
        this.EndOffset = end;
        this.Forward = forward;
        this.Reversed = reversed;
        // For a list of 10 items, a range from 0 to 10 counts as full, while a range from 0 to 9
        // does not.
        this.IsFullRange = start == 0L && end == items.Count;
        if (items is T[] array)
        {
            this.cursor = new NV<T>(array, this);
        }
        else
        {
            // Only arrays and ArraySource lists are supported. Any other IList throws, and the
            // message includes the list's runtime type.
            if (!(items is ArraySource<T> sequence))
            {
                throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405832827), items.GetType()));
            }

            // An ArraySource covering its full range gets uV, and a partial range gets
            // ArrayBridge.
            this.cursor = (!this.IsFullRange) ? new ArrayBridge<T>(sequence, this) : new uV<T>(sequence, this);
        }
    }

    public void SetCurrent(ArraySlice<T> slice)
    {
        Current = slice;
    }

    public IEnumerator<ArraySlice<T>> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }

    public bool MoveNext()
    {
        return cursor.MoveNext();
    }

    public void Reset()
    {
        cursor.Reset();
    }

    public void Dispose()
    {
        cursor.Dispose();
    }
}
