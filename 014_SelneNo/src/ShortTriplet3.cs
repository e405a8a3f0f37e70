/// <summary>
/// A mutable holder for three short values, each with its own getter and setter. A new instance
/// starts with all three at zero.
/// </summary>
internal sealed class ShortTriplet3
{
    private short first;
    private short second;
    private short third;

    public ShortTriplet3()
    {
    }

    public short GetFirst()
    {
        return first;
    }

    public void SetFirst(short value)
    {
        first = value;
    }

    public short GetSecond()
    {
        return second;
    }

    public void SetSecond(short value)
    {
        second = value;
    }

    public short GetThird()
    {
        return third;
    }

    public void SetThird(short value)
    {
        third = value;
    }
}
