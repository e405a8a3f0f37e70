/// <summary>
/// Holds two line styles that are set once in the private constructor and only read afterwards;
/// Create is the only way to build one.
/// </summary>
internal sealed class KilPair2
{
    private LineStyleBase first;
    private LineStyleBase second;

    private KilPair2(LineStyleBase first, LineStyleBase second)
    {
        this.first = first;
        this.second = second;
    }

    internal static KilPair2 Create(LineStyleBase first, LineStyleBase second)
    {
        var result = new KilPair2(first, second);
        return result;
    }

    public LineStyleBase GetFirst() => this.first;

    public LineStyleBase GetSecond() => this.second;
}
