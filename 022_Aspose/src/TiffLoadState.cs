/// <summary>
/// Mutable holder for a TIFF header, a directory, an unsigned offset and length, and a byte
/// payload, each with a plain getter and setter. The setters validate nothing and keep the payload
/// array by reference, and nothing here checks that offset and length fit the payload.
/// </summary>
internal sealed class TiffLoadState
{
    private TiffHeaderInfo header;
    private TiffDirectoryInfo directory;
    private uint offset;
    private byte[] payload;
    private uint length;

    public TiffLoadState()
    {
    }

    public TiffHeaderInfo GetHeader()
    {
        return this.header;
    }

    public void SetHeader(TiffHeaderInfo value)
    {
        this.header = value;
    }

    public TiffDirectoryInfo GetDirectory()
    {
        return this.directory;
    }

    public void SetDirectory(TiffDirectoryInfo value)
    {
        this.directory = value;
    }

    public uint GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(uint value)
    {
        this.offset = value;
    }

    public byte[] GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    public uint GetLength()
    {
        return this.length;
    }

    public void SetLength(uint value)
    {
        this.length = value;
    }
}
