/// <summary>
/// Presents a fixed-length byte array as a generic list of bytes. The array is either allocated at
/// the given size or taken by reference from the caller, and every read, write, search and
/// enumeration goes straight to that one array. Elements can be changed through either indexer, but
/// the length stays fixed: the add, insert, remove and clear members throw NotSupportedException.
/// </summary>
internal class ByteArrayList : System.Collections.Generic.IList<byte>, System.Collections.Generic.ICollection<byte>,
    System.Collections.Generic.IEnumerable<byte>, System.Collections.IEnumerable
{
    private readonly int count;
    private readonly byte[] data;
    public ByteArrayList(int size)
    {
        count = size;
        data = new byte[size];
    }

    public ByteArrayList(byte[] bytes)
    {
        count = bytes.Length;
        data = bytes;
    }

    /// <summary>
    /// Takes an int and stores it through a byte cast, so in an unchecked context 300 is stored as
    /// 44.
    /// </summary>
    public virtual int this[int index]
    {
        get
        {
            return data[index];
        }
        set
        {
            data[index] = (byte)value;
        }
    }

    byte System.Collections.Generic.IList<byte>.this[int index]
    {
        get
        {
            return data[index];
        }
        set
        {
            data[index] = value;
        }
    }

    /// <summary>
    /// Returns the backing array itself rather than a copy, so later writes to it or to the list
    /// are seen by both.
    /// </summary>
    public byte[] ToArray()
    {
        return data;
    }

    public int Count
    {
        get
        {
            return count;
        }
    }

    public bool IsReadOnly => false;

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
        return System.Array.IndexOf(data, item) >= 0;
    }

    public void CopyTo(byte[] array, int arrayIndex)
    {
        data.CopyTo(array, arrayIndex);
    }

    public System.Collections.Generic.IEnumerator<byte> GetEnumerator()
    {
        foreach (byte value in data)
        {
            yield return value;
        }
    }

    public int IndexOf(byte item)
    {
        return System.Array.IndexOf(data, item);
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
