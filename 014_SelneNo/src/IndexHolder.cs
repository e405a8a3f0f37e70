/// <summary>
/// Mutable holder for three integers, each read and written through a plain getter and setter pair.
/// There is no validation and no link between the values, and all three start at zero.
/// </summary>
internal sealed class IndexHolder
{
    private int firstValue;
    private int secondValue;
    private int thirdValue;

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

    public int GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(int value)
    {
        thirdValue = value;
    }
}
