using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The storage, indexers and non-generic enumerator of <see cref="ByteList"/> (the half its file leaves out):
/// a fixed count of bytes over one array, read and written as ints by subclasses.
/// </summary>
internal partial class ByteList
{
    private readonly int count;

    private readonly byte[] buffer;

    public virtual int this[int index]
    {
        get
        {
            return buffer[index];
        }

        set
        {
            buffer[index] = (byte)value;
        }
    }

    byte IList<byte>.this[int index]
    {
        get
        {
            return (byte)this[index];
        }

        set
        {
            this[index] = value;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
