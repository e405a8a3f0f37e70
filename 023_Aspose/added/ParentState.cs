/// <summary>
/// Base of the WMF records: the record's function (its type) and its size in 16-bit words, the
/// 6-byte record header included, as the readers that skip GetSize() * 2 - 6 bytes read it. A record
/// built from another takes over both.
/// </summary>
internal abstract class ParentState
{
    private WmfRecordType recordType;
    private uint size;

    protected ParentState()
    {
    }

    protected ParentState(ParentState parent)
    {
        this.recordType = parent.recordType;
        this.size = parent.size;
    }

    internal WmfRecordType GetRecordType()
    {
        return this.recordType;
    }

    internal void SetRecordType(WmfRecordType value)
    {
        this.recordType = value;
    }

    internal uint GetSize()
    {
        return this.size;
    }
}
