/// <summary>
/// Holds five integer values with plain getters and setters on top of HeaderBase. No checks are
/// applied, so any int is stored as given, and each field reads zero until it is set.
/// </summary>
internal sealed class HeaderValues : HeaderBase
{
    private int firstValue;
    private int secondValue;
    private int thirdValue;
    private int fourthValue;
    private int fifthValue;

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        this.firstValue = value;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        this.secondValue = value;
    }

    public int GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(int value)
    {
        this.thirdValue = value;
    }

    public int GetFourthValue()
    {
        return fourthValue;
    }

    public void SetFourthValue(int value)
    {
        this.fourthValue = value;
    }

    public int GetFifthValue()
    {
        return fifthValue;
    }

    public void SetFifthValue(int value)
    {
        this.fifthValue = value;
    }
}
