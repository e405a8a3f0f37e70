/// <summary>
/// Plain holder for one table's tag, checksum, offsets, lengths, byte arrays and a tiled buffer,
/// each reached through a getter and setter pair. No setter validates or relates values:
/// paddedLength is not derived from length, and arrays and the buffer are stored by reference, so
/// later changes made by the caller show through.
/// </summary>
internal sealed class TableRecord
{
    private uint tag;

    private uint checksum;

    private long tableOffset;

    private byte[] headerBytes;

    private byte[] nameBytes;

    private uint length;

    /// <summary>
    /// Nothing in this class fills or reads the buffer; it is only stored and handed back.
    /// </summary>
    private TiledBuffer<byte> bufferData;

    private uint paddedLength;

    private byte[] hashBytes;

    private uint position;

    public TableRecord()
    {
    }

    public uint GetTag()
    {
        return tag;
    }

    public void SetTag(uint tag)
    {
        this.tag = tag;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint checksum)
    {
        this.checksum = checksum;
    }

    /// <summary>
    /// Unlike the uint position and length fields this is a long, so it can hold values beyond the
    /// uint range.
    /// </summary>
    public long TableOffset()
    {
        return tableOffset;
    }

    public void SetTableOffset(long tableOffset)
    {
        this.tableOffset = tableOffset;
    }

    public byte[] HeaderBytes()
    {
        return headerBytes;
    }

    public void SetHeaderBytes(byte[] headerBytes)
    {
        this.headerBytes = headerBytes;
    }

    public byte[] NameBytes()
    {
        return nameBytes;
    }

    public void SetNameBytes(byte[] nameBytes)
    {
        this.nameBytes = nameBytes;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint length)
    {
        this.length = length;
    }

    public TiledBuffer<byte> BufferData()
    {
        return bufferData;
    }

    public void SetBufferData(TiledBuffer<byte> bufferData)
    {
        this.bufferData = bufferData;
    }

    public uint GetPaddedLength()
    {
        return paddedLength;
    }

    public void SetPaddedLength(uint paddedLength)
    {
        this.paddedLength = paddedLength;
    }

    public byte[] HashBytes()
    {
        return hashBytes;
    }

    public void SetHashBytes(byte[] hashBytes)
    {
        this.hashBytes = hashBytes;
    }

    public uint GetPosition()
    {
        return position;
    }

    public void SetPosition(uint position)
    {
        this.position = position;
    }
}
