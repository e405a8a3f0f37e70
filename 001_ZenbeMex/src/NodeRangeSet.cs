/// <summary>
/// Holds two BigNumber values and a PairedRange, set once in the constructor into readonly fields
/// and returned unchanged by the three getters.
/// </summary>
internal sealed class NodeRangeSet
{
    public NodeRangeSet(BigNumber first, BigNumber second, PairedRange third)
    {
        this.first = first;
        this.second = second;
        this.third = third;
    }

    public BigNumber GetFirst()
    {
        return first;
    }

    public BigNumber GetSecond()
    {
        return second;
    }

    public PairedRange GetThird()
    {
        return third;
    }

    protected readonly BigNumber first;
    protected readonly BigNumber second;
    protected readonly PairedRange third;
}
