/*
 * Growable byte store that passes each value through EncodeByte with its index on write and back
 * through DecodeByte on read.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ByteListBuffer : IDisposableAlt, IDisposable
{
    private List<byte> bytes = new List<byte>();

    public ByteListBuffer() : base()
    {
    }

    public int Count()
    {
        return bytes.Count;
    }

    public void Clear()
    {
        bytes.Clear();
    }

    public IDisposableAlt CreateNew()
    {
        return new ByteListBuffer();
    }

    public void Dispose()
    {
        Clear();
        bytes = null;
    }

    public void ReadByteAt(int index, out byte value)
    {
        value = DecodeByte(bytes[index], index);
    }

    /// <summary>
    /// Writing past the end pads with encoded zeros first: with 2 bytes stored and index 4, zeros
    /// go to 2 and 3, then the value goes to 4.
    /// </summary>
    public void SetByteAt(int index, ref byte value)
    {
        int count = bytes.Count;
        while (true)
        {
            if (count > index)
            {
                bytes[index] = EncodeByte(value, index);
                return;
            }

            if (count == index)
            {
                bytes.Add(EncodeByte(value, count));
                return;
            }

            bytes.Add(EncodeByte(0, count));
            count++;
        }
    }
}
