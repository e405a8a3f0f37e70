/// <summary>
/// Holds a start and an end BigNumber in readonly fields that only the constructor sets.
/// </summary>
internal sealed class RangePair2
{
    public readonly BigNumber Start;

    public readonly BigNumber End;

    public RangePair2(BigNumber start, BigNumber end)
    {
        Start = start;
        End = end;
    }
}
