/*
 * Base for a block that carries three integers and a sorted integer list. The block serializes
 * itself by letting the subclass write big-endian content into an in-memory buffer.
 */
using System.IO;

internal abstract class IndexedBlock
{
    private readonly int _encodingId;
    private readonly int _len;
    private readonly SortedValueList<int> _buffer;
    private readonly int _headersSize;

    [MarkerAttribute2(true)]
    public abstract void WriteContent(BigEndianWriter arg);
    /// <summary>
    /// The values are stored exactly as given, with no range checks. The getters return encodingId,
    /// len and headersSize as the primary, secondary and tertiary index, in that order.
    /// </summary>
    protected IndexedBlock(int encodingId, int len, int headersSize, SortedValueList<int> buffer)
    {
        _encodingId = encodingId;
        _len = len;
        _buffer = buffer;
        _headersSize = headersSize;
    }

    public byte[] ToBytes()
    {
        byte[] result;
        using (MemoryStream stream = new MemoryStream())
        {
            var writer = new BigEndianWriter(stream);
            WriteContent(writer);
            // The bytes are copied out before the using block disposes the stream.
            result = stream.ToArray();
        }

        return result;
    }

    public int GetPrimaryIndex()
    {
        int result = this._encodingId;
        return result;
    }

    public int GetSecondaryIndex()
    {
        int result = this._len;
        return result;
    }

    public int GetTertiaryIndex()
    {
        int result = this._headersSize;
        return result;
    }

    /// <summary>
    /// Returns the same list instance, not a copy, so any change a caller makes is visible through
    /// the block.
    /// </summary>
    public SortedValueList<int> GetItems()
    {
        SortedValueList<int> result = this._buffer;
        return result;
    }

}
