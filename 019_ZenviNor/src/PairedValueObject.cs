/// <summary>
/// Holds two integers read from the record's byte data and tags itself with the PairedValues record
/// kind.
/// </summary>
internal sealed class PairedValueObject : ByteStreamReader3
{
    private int firstValue;

    private int secondValue;

    public PairedValueObject(byte[] data)
        : base(data)
    {
        SetOwner(RecordKind2.PairedValues);
    }

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    /// <summary>
    /// Reads two consecutive Int32 values from the current read position; the first goes to
    /// firstValue and the second to secondValue.
    /// </summary>
    public override void Reset()
    {
        SetFirstValue(ReadInt32());
        SetSecondValue(ReadInt32());
    }
}
