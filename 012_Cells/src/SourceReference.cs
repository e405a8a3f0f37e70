/// <summary>
/// Records where some content comes from: either a CellEditor record or a byte array belonging to a
/// CellData, as stated by kind, together with start, end and position integers. Each constructor
/// fills only its own kind's fields, so for Record the byte source and data stay null and for Bytes
/// the record stays null; check GetKind() before using them.
/// </summary>
internal sealed class SourceReference
{
    [Tracked]
    private CellEditor record;

    [Tracked]
    private CellData byteSource;

    private byte[] data;

    private SourceKind kind;

    private int startIndex;

    private int endIndex;

    private int position;

    internal SourceReference(CellEditor sourceRecord, int start, int end, int offset)
    {
        kind = SourceKind.Record;
        record = sourceRecord;
        startIndex = start;
        endIndex = end;
        position = offset;
    }

    internal SourceReference(CellData source, byte[] bytes, int start, int end, int offset)
    {
        kind = SourceKind.Bytes;
        byteSource = source;
        data = bytes;
        startIndex = start;
        endIndex = end;
        position = offset;
    }

    public CellEditor GetSourceRecord()
    {
        return record;
    }

    public CellData GetByteSource()
    {
        return byteSource;
    }

    public byte[] GetData()
    {
        return data;
    }

    public SourceKind GetKind()
    {
        return kind;
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }

    public int GetPosition()
    {
        return position;
    }
}
