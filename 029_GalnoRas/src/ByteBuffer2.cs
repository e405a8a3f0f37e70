/*
 * Stores bytes in a growable list and passes each through Encode on write and Decode on read
 * together with its index, so what is stored depends on position. Write grows the list as needed.
 * Dispose clears it and drops the list, after which the buffer cannot be used.
 */
#nullable disable
using System;
using System.Collections.Generic;

internal sealed partial class ByteBuffer2 : IByteBuffer, IDisposable
{
    private List<byte> bytes = new List<byte>();

    public ByteBuffer2()
    {
    }

    public int Count
    {
        get { return bytes.Count; }
    }

    public void Clear()
    {
        bytes.Clear();
    }

    public IByteBuffer CreateNew()
    {
        return new ByteBuffer2();
    }

    public void Dispose()
    {
        Clear();
        bytes = null;
    }

    public void TryRead(int index, out byte value)
    {
        value = Decode(bytes[index], index);
    }

    public void Write(int index, ref byte value)
    {
        // Starting at the current Count, each gap position is filled with an encoded zero until
        // index is reached. For example, Count 2 and index 4 pads positions 2 and 3, then appends
        // the value at 4. An index below Count overwrites in place.
        for (int position = bytes.Count; ; position++)
        {
            if (position > index)
            {
                bytes[index] = Encode(value, index);
                return;
            }
            if (position == index)
            {
                bytes.Add(Encode(value, position));
                return;
            }
            bytes.Add(Encode(0, position));
        }
    }
}
