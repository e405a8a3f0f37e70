/// <summary>
/// Builds an end-of-file record with its size updated, or copies an existing record.
/// </summary>
internal sealed class DefaultRecord : ParentState
{
    public DefaultRecord()
    {
        SetRecordType(WmfRecordType.Eof);
        UpdateSize();
    }

    public DefaultRecord(ParentState record) : base(record)
    {
    }
}
