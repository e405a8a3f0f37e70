/// <summary>
/// Stores six independent short values, each through a plain getter and setter. There is no range
/// check, so any short, including a negative one, is kept as given, and each value reads as 0 until
/// it is set.
/// </summary>
internal sealed class SixValueRecord : ShapeRecord5
{
    private short firstValue;

    private short secondValue;

    private short thirdValue;

    private short fourthValue;

    private short fifthValue;

    private short sixthValue;

    internal short GetFirstValue()
    {
        return (firstValue);
    }

    internal void SetFirstValue(short a)
    {
        ((this) . firstValue)=a;
    }

    internal short GetSecondValue()
    {
        return (secondValue);
    }

    internal void SetSecondValue(short a)
    {
        ((this) . secondValue)=a;
    }

    internal short GetThirdValue()
    {
        return (thirdValue);
    }

    internal void SetThirdValue(short a)
    {
        ((this) . thirdValue)=a;
    }

    internal short GetFourthValue()
    {
        return (fourthValue);
    }

    internal void SetFourthValue(short a)
    {
        ((this) . fourthValue)=a;
    }

    internal short GetFifthValue()
    {
        return (fifthValue);
    }

    internal void SetFifthValue(short a)
    {
        ((this) . fifthValue)=a;
    }

    internal short GetSixthValue()
    {
        return (sixthValue);
    }

    internal void SetSixthValue(short a)
    {
        ((this) . sixthValue)=a;
    }
}
