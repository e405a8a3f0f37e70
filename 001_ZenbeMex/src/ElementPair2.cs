/// <summary>
/// Holds two BigNumber values fixed at construction and returns them as given; nulls are not
/// checked.
/// </summary>
internal sealed class ElementPair2
{
    private readonly BigNumber first;
    private readonly BigNumber second;

    public ElementPair2(BigNumber first, BigNumber second)
    {
        this.first = first;
        this.second = second;
    }

    public BigNumber GetSecond()
    {
        return second;
    }

    public BigNumber GetFirst()
    {
        return first;
    }
}
