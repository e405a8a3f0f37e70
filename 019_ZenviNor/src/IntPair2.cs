/// <summary>
/// Stores two integers passed to its constructor in private fields.
/// </summary>
internal sealed class IntPair2
{
    private int _first;
    private int _second;

    public IntPair2(int first, int second)
    {
        _first = first;
        _second = second;
    }
}
