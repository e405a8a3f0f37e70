/*
 * Keeps bytes in a growable list. Every stored value passes through EncodeByte and every read
 * passes through DecodeByte, both given the byte's index, so the stored form depends on position.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ByteBuffer3 : BufferBase, IDisposable
{
    private List<byte> data = new List<byte>();

    public int Length
    {
        get
        {
            return data.Count;
        }
    }

    public void Clear()
    {
        data.Clear();
    }

    public BufferBase CreateEmpty()
    {
        return new ByteBuffer3();
    }

    public void Dispose()
    {
        Clear();
        data = null;
    }

    public void ReadByteAt(int index, out byte value)
    {
        value = this.DecodeByte(data[index], index);
    }

    /// <summary>
    /// Writing past the end grows the list. With three stored bytes, writing index 5 first appends
    /// encoded zeros at indexes 3 and 4, then the encoded value at 5.
    /// </summary>
    public void WriteByteAt(int index, ref byte value)
    {
        int num = data.Count;
        while (true)
        {
            if (num > index)
            {
                data[index] = this.EncodeByte(value, index);
                break;
            }
            if (num == index)
            {
                data.Add(this.EncodeByte(value, num));
                break;
            }
            data.Add(this.EncodeByte(0, num));
            num++;
        }
    }
}
