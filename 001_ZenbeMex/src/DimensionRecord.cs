/// <summary>
/// ReadDimensions reads two unsigned 16-bit values from eprf(), in a fixed order: the first one
/// read is stored as the second value and the next as the first value. Each is widened to int and
/// exposed through its getter.
/// </summary>
internal sealed class DimensionRecord : RecordBase3
{
    private int firstValue;
    private int secondValue;

    protected override void ReadDimensions()
    {
        SetSecondValue((int)eprf().ReadUInt16());
        SetFirstValue((int)eprf().ReadUInt16());
    }

    public int GetFirstValue()
    {
        return firstValue;
    }
    private void SetFirstValue(int value)
    {
        firstValue = value;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }
    private void SetSecondValue(int value)
    {
        secondValue = value;
    }
}
