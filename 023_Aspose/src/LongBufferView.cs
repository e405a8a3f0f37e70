/*
 * Reads long values from a TileCursor's storage as if they were laid out row by row. Each flat
 * index maps into a strided window, and reads outside its valid width and height give zero.
 */
using System;
using System.Collections.Generic;

internal sealed class LongBufferView : TypedCoder<IList<long>>
{
    public LongBufferView(IntRect rect, ChannelMode mode, TileCursor cursor) : base(rect, mode, cursor)
    {
        if (mode == default(ChannelMode))
        {
            state = cursor.GetLongData();
            return;
        }
        state = cursor.GetLongArray();
    }

    public override int ElementSize
    {
        get { return 8; }
    }

    public override Type ElementType
    {
        get { return typeof(long); }
    }

    public long this[int index]
    {
        get
        {
            // With rowLength 4, index 9 gives row 2, column 1, read from startOffset + 2*stride +
            // 1. Each read overwrites the row, column and position fields.
            row = index / rowLength;
            column = index % rowLength;
            if (ignoreBounds || column < validWidth & row < validHeight)
            {
                position = startOffset + row * stride + column;
                return state[position];
            }
            return 0L;
        }
    }

    public void CopyTo(int start, long[] destination, int offset, int count)
    {
        for (int i = 0; i < count; i++)
        {
            destination[offset + i] = this[start + i];
        }
    }

    public override void CopyToArray(int start, Array destination, int offset, int count)
    {
        CopyTo(start, destination as long[], offset, count);
    }
}
