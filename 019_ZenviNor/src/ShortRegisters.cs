/// <summary>
/// Holds three independent short values behind plain getters and setters; nothing is validated or
/// derived, and each value is zero until it is set.
/// </summary>
internal sealed class ShortRegisters
{
    private short first;

    private short second;

    private short third;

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
