/// <summary>
/// Holds two BigNumber2 values fixed at construction and returns them unchanged through GetFirst
/// and GetSecond.
/// </summary>
internal sealed class LookupPair
{
    private readonly BigNumber2 _first;
    private readonly BigNumber2 _second;

    public LookupPair(BigNumber2 first, BigNumber2 second)
    {
        _first = first;
        _second = second;
    }

    public BigNumber2 GetSecond()
    {
        return _second;
    }

    public BigNumber2 GetFirst()
    {
        return _first;
    }
}
