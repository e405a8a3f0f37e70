internal sealed class HeaderInfo : ParentState
{
    private short first;
    private short second;
    private short third;
    private short fourth;

    internal HeaderInfo(ParentState parent) : base(parent)
    {
    }

    internal short GetFirst()
    {
        return first;
    }

    internal void SetFirst(short value)
    {
        first = value;
    }

    internal short GetSecond()
    {
        return second;
    }

    internal void SetSecond(short value)
    {
        second = value;
    }

    internal short GetThird()
    {
        return third;
    }

    internal void SetThird(short value)
    {
        third = value;
    }

    internal short GetFourth()
    {
        return fourth;
    }

    internal void SetFourth(short value)
    {
        fourth = value;
    }
}
