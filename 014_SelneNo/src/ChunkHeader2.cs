/// <summary>
/// Plain mutable holder for a chunk's count, flags, scan-mode header, offset, size and array of
/// image header entries. The getters and setters neither validate nor copy, so callers share the
/// items array. Nothing here keeps count in step with the length of the items array.
/// </summary>
internal sealed class ChunkHeader2
{
    private int count;
    private uint flags;
    private ScanMode header;
    private uint offset;
    private uint size;
    private ImageHeaderInfo3[] items;

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public ScanMode GetHeader()
    {
        return header;
    }

    public void SetHeader(ScanMode value)
    {
        header = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public uint GetSize()
    {
        return size;
    }

    public void SetSize(uint value)
    {
        size = value;
    }

    public ImageHeaderInfo3[] GetItems()
    {
        return items;
    }

    public void SetItems(ImageHeaderInfo3[] value)
    {
        items = value;
    }
}
