/// <summary>
/// Holds two bytes behind get/set pairs, and ToString formats both through a StringTable format
/// string.
/// </summary>
internal sealed class BytePair4
{
    private byte firstValue;
    private byte secondValue;

    public byte GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(byte value)
    {
        firstValue = value;
    }

    public byte GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(byte value)
    {
        secondValue = value;
    }

    public override string ToString()
    {
        // The first value is format argument 0 and the second is argument 1.
        return string.Format(StringTable.GetString(1522912331), GetFirstValue(), GetSecondValue());
    }
}
