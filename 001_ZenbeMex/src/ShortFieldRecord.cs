/// <summary>
/// Record whose body is a single unsigned 16-bit value. It is read from the record reader and
/// stored as an int, so the value is always in the range 0 to 65535.
/// </summary>
internal sealed class ShortFieldRecord : RecordBase3
{
    private int mRecordValue;

    public ShortFieldRecord()
    {
    }

    protected override void ReadRecordBody()
    {
        SetRecordValue(GetReader().ReadUInt16());
    }

    public int GetRecordValue()
    {
        return mRecordValue;
    }

    private void SetRecordValue(int value)
    {
        mRecordValue = value;
    }
}
