/*
 * Fixed-size byte list over an array, exposed through IList<byte> for indexed reads and writes.
 * Every member that would change the size or search the list throws NotSupportedException. An
 * array passed to the constructor is held, not copied, so indexer writes show up in it, and
 * GetBuffer returns that same array.
 */
using System.Collections.Generic;

internal class ByteBuffer3 : System.Collections.Generic.IList<byte>, System.Collections.Generic.ICollection<byte>, System.Collections.Generic.IEnumerable<byte>, System.Collections.IEnumerable
{
    readonly int count;
    readonly byte[] buffer;

    public ByteBuffer3(int count)
    {
        this.count = count;
        buffer = new byte[count];
    }

    public ByteBuffer3(byte[] buffer)
    {
        count = buffer.Length;
        this.buffer = buffer;
    }

    /// <summary>
    /// The public indexer works in int. Setting casts to byte, keeping the low 8 bits, so 300
    /// stores 44.
    /// </summary>
    public virtual int this[int index]
    {
        get { return buffer[index]; }
        set { buffer[index] = (byte)value; }
    }

    /// <summary>
    /// Explicit indexer used when the object is accessed as IList&lt;byte&gt;.
    /// </summary>
    byte System.Collections.Generic.IList<byte>.this[int index]
    {
        get { return buffer[index]; }
        set { buffer[index] = value; }
    }

    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    public int Count
    {
        get { return this.count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public void Add(byte item)
    {
        throw new System.NotSupportedException();
    }

    public void Clear()
    {
        throw new System.NotSupportedException();
    }

    public bool Contains(byte item)
    {
        throw new System.NotSupportedException();
    }

    public void CopyTo(byte[] array, int arrayIndex)
    {
        buffer.CopyTo(array, arrayIndex);
    }

    public System.Collections.Generic.IEnumerator<byte> GetEnumerator()
    {
        // Enumerates the whole array, whose length always equals Count because both come from the
        // same size.
        for (int i = 0; i < buffer.Length; ++i)
        {
            yield return buffer[i];
        }
    }

    public int IndexOf(byte item)
    {
        throw new System.NotSupportedException();
    }

    public void Insert(int index, byte item)
    {
        throw new System.NotSupportedException();
    }

    public bool Remove(byte item)
    {
        throw new System.NotSupportedException();
    }

    public void RemoveAt(int index)
    {
        throw new System.NotSupportedException();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
