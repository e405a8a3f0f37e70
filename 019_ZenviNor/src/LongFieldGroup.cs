/// <summary>
/// Holds four independent long values behind get/set method pairs, with no checks and no link
/// between them; each value is zero until set.
/// </summary>
internal sealed class LongFieldGroup
{
    public long GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(long value)
    {
        firstValue = value;
    }

    public long GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(long value)
    {
        secondValue = value;
    }

    public long GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(long value)
    {
        thirdValue = value;
    }

    public long GetFourthValue()
    {
        return fourthValue;
    }

    public void SetFourthValue(long value)
    {
        fourthValue = value;
    }

    private long firstValue;
    private long secondValue;
    private long thirdValue;
    private long fourthValue;

}
