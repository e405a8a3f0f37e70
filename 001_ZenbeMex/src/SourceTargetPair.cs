/// <summary>
/// Holds two BigNumber2 values that are fixed once the pair is constructed.
/// </summary>
internal sealed class SourceTargetPair
{
    public readonly BigNumber2 First;
    public readonly BigNumber2 Second;

    public SourceTargetPair(BigNumber2 first, BigNumber2 second)
    {
        First = first;
        Second = second;
    }
}
