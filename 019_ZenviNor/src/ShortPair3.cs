/// <summary>
/// Holds two signed 16-bit values with plain accessors; both start at 0 and are stored without any
/// range check.
/// </summary>
internal sealed class ShortPair3 : ShapeRecord5
{

    private short first;
    private short second;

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

}
