/// <summary>
/// Holds the parts of a parsed binary table as plain fields with paired getters and setters: raw
/// header bytes, raw name bytes, an array of entries, an array of offsets, a one-byte flag value
/// and a 16-bit count. No setter validates or copies its argument, so arrays are shared with the
/// caller, and nothing keeps the count in step with the array lengths.
/// </summary>
internal sealed class BinaryTableData
{
    private byte[] _headerData;
    private byte[] _nameData;
    private RecordHeader3[] _entries;
    private uint[] _offsets;

    public byte[] GetHeaderData()
    {
        return
            _headerData;
    }

    public void SetHeaderData(byte[] a)
    {
        _headerData = a;
    }

    public byte[] GetNameData()
    {
        return
            _nameData;
    }

    public void SetNameData(byte[] a)
    {
        _nameData = a;
    }

    public RecordHeader3[] GetEntries()
    {
        return
            _entries;
    }

    public void SetEntries(RecordHeader3[] a)
    {
        _entries = a;
    }

    public uint[] GetOffsets()
    {
        return
            _offsets;
    }

    public void SetOffsets(uint[] a)
    {
        _offsets = a;
    }

    private byte _flags;
    public byte GetFlags()
    {
        return
            _flags;
    }

    public void SetFlags(byte a)
    {
        _flags = a;
    }

    private short _count;
    public short GetCount()
    {
        return
            _count;
    }

    public void SetCount(short a)
    {
        _count = a;
    }
}
