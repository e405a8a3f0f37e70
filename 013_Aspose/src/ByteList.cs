/*
 * Exposes a byte array through IList<byte> as a fixed-size view. Counting, copying and enumeration
 * work, while adding, clearing, searching, inserting and removing all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

internal partial class ByteList :
    IList<byte>
{
    /// <summary>
    /// Allocates a new zero-filled buffer, and count matches its length.
    /// </summary>
    public ByteList(int length)
    {
        this.count = length;
        buffer = new byte[length];
    }

    /// <summary>
    /// Keeps a reference to the caller's array rather than copying it, so later writes to that
    /// array show through this list; a null array throws when its Length is read.
    /// </summary>
    public ByteList(byte[] data)
    {
        this.count = data.Length;
        buffer = data;
    }

    public int Count
    {
        get
        {
            return count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public void Add(byte value)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Contains(byte value)
    {
        throw new NotSupportedException();
    }

    public void CopyTo(byte[] array, int arrayIndex)
    {
        // Copies the entire buffer, which throws if the target array lacks room from arrayIndex
        // onward.
        buffer.CopyTo(array, arrayIndex);
    }

    public IEnumerator<byte> GetEnumerator()
    {
        // The iterator runs lazily and stops at buffer.Length; both constructors set count to that
        // same length, so the two agree.
        for (int index = 0; index < buffer.Length; index++)
        {
            byte value = buffer[index];
            yield return value;
        }
    }

    public int IndexOf(byte value)
    {
        throw new NotSupportedException();
    }

    public void Insert(int index, byte value)
    {
        throw new NotSupportedException();
    }

    public bool Remove(byte value)
    {
        throw new NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }
}
