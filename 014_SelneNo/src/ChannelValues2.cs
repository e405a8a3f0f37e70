/// <summary>
/// Holds three integers in plain fields, each read and written through its own get/set pair with no
/// checks; a new instance starts with all three at zero.
/// </summary>
internal sealed class ChannelValues2
{
    int firstValue;
    int secondValue;
    int thirdValue;
    public ChannelValues2() { }
    public int GetFirstValue()
    {
        return this.firstValue;
    }
    public void SetFirstValue(int value)
    {
        this.firstValue = value;
    }
    public int GetSecondValue()
    {
        return this.secondValue;
    }
    public void SetSecondValue(int value)
    {
        this.secondValue = value;
    }
    public int GetThirdValue()
    {
        return this.thirdValue;
    }
    public void SetThirdValue(int value)
    {
        this.thirdValue = value;
    }
}
