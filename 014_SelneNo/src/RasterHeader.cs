/// <summary>
/// Mutable container for raster header fields: two offsets, a data length, header, trailer and
/// palette byte arrays, a flags value, a byte buffer, a page count and a checksum. Each field has a
/// plain getter and setter with no checks or conversion, and nothing in the class relates one field
/// to another. The arrays and the buffer are stored by reference, so a caller that changes an array
/// after setting it also changes what later getters return. A new instance holds zero numbers and
/// null references until its setters run.
/// </summary>
internal sealed class RasterHeader
{
    private uint m_firstOffset;
    private uint m_secondOffset;
    private long m_dataLength;
    private byte[] m_headerBytes;
    private byte[] m_trailerBytes;
    private uint m_flagsValue;
    private RasterBuffer2<byte> m_byteBuffer;
    private uint m_pageCount;
    private byte[] m_paletteBytes;
    private uint m_checksum;

    public RasterHeader()
    {
    }

    public uint GetFirstOffset()
    {
        return this.m_firstOffset;
    }

    public void SetFirstOffset(uint value)
    {
        this.m_firstOffset = value;
    }

    public uint GetSecondOffset()
    {
        return this.m_secondOffset;
    }

    public void SetSecondOffset(uint value)
    {
        this.m_secondOffset = value;
    }

    public long GetDataLength()
    {
        return this.m_dataLength;
    }

    public void SetDataLength(long value)
    {
        this.m_dataLength = value;
    }

    public byte[] GetHeaderBytes()
    {
        return this.m_headerBytes;
    }

    public void SetHeaderBytes(byte[] value)
    {
        this.m_headerBytes = value;
    }

    public byte[] GetTrailerBytes()
    {
        return this.m_trailerBytes;
    }

    public void SetTrailerBytes(byte[] value)
    {
        this.m_trailerBytes = value;
    }

    public uint GetFlagsValue()
    {
        return this.m_flagsValue;
    }

    public void SetFlagsValue(uint value)
    {
        this.m_flagsValue = value;
    }

    public RasterBuffer2<byte> GetByteBuffer()
    {
        return this.m_byteBuffer;
    }

    public void SetByteBuffer(RasterBuffer2<byte> value)
    {
        this.m_byteBuffer = value;
    }

    public uint GetPageCount()
    {
        return this.m_pageCount;
    }

    public void SetPageCount(uint value)
    {
        this.m_pageCount = value;
    }

    public byte[] GetPaletteBytes()
    {
        return this.m_paletteBytes;
    }

    public void SetPaletteBytes(byte[] value)
    {
        this.m_paletteBytes = value;
    }

    public uint GetChecksum()
    {
        return this.m_checksum;
    }

    public void SetChecksum(uint value)
    {
        this.m_checksum = value;
    }
}
