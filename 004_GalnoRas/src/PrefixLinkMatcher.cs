/// <summary>
/// Looks up byte pairs in a combined buffer: the base class's raw buffer is copied to the front,
/// and the new data is copied from offset 0x1C00. Each two-byte key (previous byte shifted left 8,
/// OR'ed with the current byte) maps to a chain of LinkedNodes. LinkPosition pushes position - 1
/// onto the front of that key's chain. The constructor links positions 1 to 0x1BFF, so only the
/// prefix region is linked at first. For example, bytes 0x41 0x42 give key 0x4142.
/// CountMatchingBytes compares two offsets byte by byte, up to maxLength. ReplaceLink drops a key
/// whose head is node, or else cuts previous off from node, and then unlinks every node from node
/// onward.
/// </summary>
internal sealed class PrefixLinkMatcher : CompressionDictionary
{
    private readonly byte[] _buffer;
    private readonly IntKeyDictionary<LinkedNode> _links = new IntKeyDictionary<LinkedNode>();

    internal PrefixLinkMatcher(byte[] data, BitWriter2 writer)
        : base(data.Length, writer)
    {
        this._buffer = new byte[0x1C00 + data.Length];
        GetRawBuffer().CopyTo(this._buffer, 0);
        data.CopyTo(this._buffer, 0x1C00);
        for (int position = 1; position < 0x1C00; position++)
        {
            LinkPosition(position);
        }
    }

    internal void LinkPosition(int position)
    {
        if (position < 1)
        {
            return;
        }

        byte current = this._buffer[position];
        int key = (this._buffer[position - 1] << 8) | current;
        LinkedNode node = new LinkedNode(position - 1, Links()[key]);
        Links()[key] = node;
    }

    internal byte ReadByte(int position)
    {
        return this._buffer[position];
    }

    internal int ReadUInt16(int position)
    {
        return (this._buffer[position] << 8) | this._buffer[position + 1];
    }

    internal int CountMatchingBytes(int first, int second, int maxLength)
    {
        int count = 0;
        for (; count < maxLength; count++)
        {
            if (this._buffer[first++] != this._buffer[second++])
            {
                break;
            }
        }

        return count;
    }

    internal void ReplaceLink(int key, LinkedNode previous, LinkedNode node)
    {
        if (object.ReferenceEquals(Links()[key], node))
        {
            Links().Remove(key);
        }
        else if (previous != null)
        {
            previous.SetNext(null);
        }

        LinkedNode current = node;
        while (current != null)
        {
            LinkedNode detached = current;
            current = current.GetNext();
            detached.SetNext(null);
        }
    }

    internal IntKeyDictionary<LinkedNode> Links()
    {
        return this._links;
    }
}
