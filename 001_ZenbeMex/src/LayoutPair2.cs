/// <summary>
/// Holds a Point2 and a ParagraphListOverride, set once in the constructor and returned by the two
/// getters.
/// </summary>
internal sealed class LayoutPair2
{
    private readonly Point2 first;

    private readonly ParagraphListOverride second;

    internal LayoutPair2(Point2 first, ParagraphListOverride second)
    {
        this.first = first;
        this.second = second;
    }

    internal Point2 GetFirst()
    {
        return first;
    }

    internal ParagraphListOverride GetSecond()
    {
        return second;
    }
}
