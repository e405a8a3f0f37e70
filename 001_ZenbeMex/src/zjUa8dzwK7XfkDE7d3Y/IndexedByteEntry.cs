/*
 * A Jxb entry that also carries an integer index, set at construction and read by GetIndex.
 */
using ZenbeMex;

namespace zjUa8dzwK7XfkDE7d3Y;

internal sealed class IndexedByteEntry : Jxb
{
    private int index;

    public IndexedByteEntry(byte[] first, byte[] second, int size, int index) : base(first, second, size)
    {
        this.index = index;
    }

    public int GetIndex() => index;
}
