/*
 * Mutable value type that pairs a size with a byte array and a short offsets array. Each is
 * exposed through a get/set property that stores values unchecked.
 */
using System.Runtime.CompilerServices;

internal struct ChunkInfo
{
    private int size;
    private byte[] data;
    /// <summary>
    /// As a struct, copies get their own size but share these array references.
    /// </summary>
    private short[] offsets;

    [Length]
    public int Size
    {
        get
        {
            return size;
        }
        set
        {
            size = value;
        }
    }

    [Length]
    public byte[] Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }

    [Length]
    public short[] Offsets
    {
        get
        {
            return offsets;
        }
        set
        {
            offsets = value;
        }
    }
}
