/// <summary>
/// Holds three unsigned values and an array of FourValueHolder entries behind plain get/set pairs
/// with no checks. SetEntries keeps the caller's array reference, so later edits to that array show
/// through GetEntries.
/// </summary>
internal sealed class EntryTable2
{
    private uint firstValue;

    private uint secondValue;

    private uint thirdValue;

    /// <summary>
    /// Null until SetEntries is called.
    /// </summary>
    private FourValueHolder[] entries;

    public EntryTable2()
    {
    }

    public uint GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(uint value)
    {
        thirdValue = value;
    }

    public uint GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(uint value)
    {
        firstValue = value;
    }

    public uint GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(uint value)
    {
        secondValue = value;
    }

    public FourValueHolder[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(FourValueHolder[] value)
    {
        entries = value;
    }
}
