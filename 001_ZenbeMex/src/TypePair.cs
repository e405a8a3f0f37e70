/// <summary>
/// Holds two BigNumber values in readonly fields set by the constructor, and its getters return
/// them unchanged, nulls included.
/// </summary>
internal sealed class TypePair
{
    private readonly BigNumber left;
    private readonly BigNumber right;

    public TypePair(BigNumber left, BigNumber right)
    {
        this.left = left;
        this.right = right;
    }

    public BigNumber GetRight()
    {
        return this.right;
    }

    public BigNumber GetLeft()
    {
        return this.left;
    }
}
