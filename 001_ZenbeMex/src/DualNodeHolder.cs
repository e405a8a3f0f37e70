/// <summary>
/// Holds two BigNumber2 values and a tlw context. All three are set once in the constructor through
/// readonly fields and are returned unchanged by the getters.
/// </summary>
internal sealed class DualNodeHolder
{
    public DualNodeHolder(BigNumber2 left, BigNumber2 right, tlw context)
    {
        leftNode = left;
        rightNode = right;
        this.context = context;
    }

    public BigNumber2 GetLeft()
    {
        return leftNode;
    }

    public BigNumber2 GetRight()
    {
        return rightNode;
    }

    public tlw GetContext()
    {
        return context;
    }

    protected readonly BigNumber2 leftNode;
    protected readonly BigNumber2 rightNode;
    protected readonly tlw context;
}
