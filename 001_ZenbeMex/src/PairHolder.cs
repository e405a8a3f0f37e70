/// <summary>
/// Immutable pair of a node range and a range marker, fixed at construction. Neither is checked, so
/// either may be null.
/// </summary>
internal sealed class PairHolder
{
    private readonly NodeRange first;
    private readonly RangeMarker second;

    internal PairHolder(NodeRange first, RangeMarker second)
    {
        this.first = first;
        this.second = second;
    }

    internal NodeRange GetFirst()
    {
        return first;
    }

    internal RangeMarker GetSecond()
    {
        return second;
    }
}
