/// <summary>
/// Holds six short values, each with a plain getter and setter that read or write only its own
/// field, with no checks or conversion. The constructor only passes the given state on to
/// StateBase. Every field stays zero until its setter is called.
/// </summary>
internal sealed class HeaderFields : StateBase
{
    private short _first, _second, _third, _fourth, _fifth, _sixth;

    internal HeaderFields(StateBase state) : base(state)
    {
    }

    internal short ReadFirst()
    {
        return _first;
    }

    internal void WriteFirst(short value)
    {
        _first = value;
    }

    internal short ReadSecond()
    {
        return _second;
    }

    internal void WriteSecond(short value)
    {
        _second = value;
    }

    internal short ReadThird()
    {
        return _third;
    }

    internal void WriteThird(short value)
    {
        _third = value;
    }

    internal short ReadFourth()
    {
        return _fourth;
    }

    internal void WriteFourth(short value)
    {
        _fourth = value;
    }

    internal short ReadFifth()
    {
        return _fifth;
    }

    internal void WriteFifth(short value)
    {
        _fifth = value;
    }

    internal short ReadSixth()
    {
        return _sixth;
    }

    internal void WriteSixth(short value)
    {
        _sixth = value;
    }
}
