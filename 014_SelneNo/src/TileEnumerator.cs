/*
 * Acts as both the enumerable and its only enumerator over the tiles of a list's index range. All
 * progress is handed to a reader chosen by the list's type: an array, or a segmented list with a
 * whole or partial range. The reader receives this instance, and SetCurrent is how Current
 * changes. MoveNext only asks whether the reader is still valid.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class TileEnumerator<T> : IEnumerable<ImageTile<T>>, IEnumerator<ImageTile<T>>, IDisposable
{
    public readonly SelneNo.Rectangle Area;
    public readonly long StartIndex;
    public readonly long EndIndex;
    public readonly bool FirstOption;
    public readonly bool SecondOption;
    public readonly bool IsWhole;

    readonly ResourceHolder2<T> reader;

    ImageTile<T> current;

    public TileEnumerator(IList<T> items, SelneNo.Rectangle area, long startIndex, long endIndex, bool firstOption, bool secondOption)
    {
        Area = area;
        StartIndex = startIndex;
        EndIndex = endIndex;
        FirstOption = firstOption;
        SecondOption = secondOption;
        // True only when the range is exactly 0 to items.Count. It selects the reader used for
        // segmented lists.
        IsWhole = (startIndex == 0 && endIndex == items.Count);
        if (items is T[])
            reader = new ArrayBlockReader<T>((T[])items, this);
        else if (items is SegmentedList<T>)
        {
            ResourceHolder2<T> holder;
            if (!IsWhole)
                holder = new ArrayPixelBuffer<T>((SegmentedList<T>)items, this);
            else
                holder = new RasterTileSource<T>((SegmentedList<T>)items, this);
            reader = holder;
        }
        else
            throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312913364), items.GetType()));
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public ImageTile<T> Current
    {
        get
        {
            return current;
        }
    }

    public void SetCurrent(ImageTile<T> tile)
    {
        current = tile;
    }

    public IEnumerator<ImageTile<T>> GetEnumerator()
    {
        // Returns itself, so enumerating twice shares one position and one reader.
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }

    public bool MoveNext()
    {
        return reader.IsValid();
    }

    public void Reset()
    {
        reader.ReleaseResources();
    }

    public void Dispose()
    {
        reader.Dispose();
    }
}
