internal sealed class IntegerRecord : BinaryBufferReader
{
    private int entry;

    public IntegerRecord(byte[] data)
        : base(data)
    {
        SetOwner(BinaryRecordType.LINEWEIGHTENTRIES);
    }

    public int GetValue()
    {
        return entry;
    }

    public void SetValue(int value)
    {
        entry = value;
    }

    /// <summary>
    /// Read data from binary file and save to fields.
    /// </summary>
    public override void Initialize()
    {
        this.SetValue(ReadInt32());
    }
}
