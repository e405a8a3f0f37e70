/// <summary>
/// Holds two BigNumber values, First and Second, that are fixed at construction.
/// </summary>
internal sealed class RangePair
{
    public readonly BigNumber First;

    public readonly BigNumber Second;

    public RangePair(BigNumber first, BigNumber second)
    {
        this.First = first;
        this.Second = second;
    }
}
