/// <summary>
/// Plain holder for a long id and a string name, each with a getter and a setter; unset, they are
/// zero and null.
/// </summary>
internal sealed class RecordHolder
{
    private long recordId;
    private string recordName;

    public RecordHolder()
    {
    }

    public long RecordId()
    {
        return this.recordId;
    }

    public void SetRecordId(long value)
    {
        this.recordId = value;
    }

    public string RecordName()
    {
        return this.recordName;
    }

    public void SetRecordName(string value)
    {
        this.recordName = value;
    }
}
