/// <summary>
/// Holds three unsigned integers, each read and written through its own getter and setter pair with
/// no checks, and each starting at zero until it is set.
/// </summary>
internal sealed class ValueTriple2
{
    private uint firstValue;

    private uint secondValue;

    private uint thirdValue;

    public uint FirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(uint val)
    {
        firstValue = val;
    }

    public uint SecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(uint val)
    {
        secondValue = val;
    }

    public uint ThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(uint val)
    {
        thirdValue = val;
    }
}
