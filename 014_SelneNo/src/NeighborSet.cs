/// <summary>
/// Holds one TransferFunction for each of the four sides, top, right, bottom and left, as a filter
/// primitive; each side has a plain getter and setter that store the value as given, with no
/// validation.
/// </summary>
internal sealed class NeighborSet : FilterPrimitive
{
    private TransferFunction top;
    private TransferFunction right;
    private TransferFunction bottom;
    private TransferFunction left;

    public TransferFunction GetTop()
    {
        return top;
    }

    public void SetTop(TransferFunction value)
    {
        top = value;
    }

    public TransferFunction GetRight()
    {
        return right;
    }

    public void SetRight(TransferFunction value)
    {
        right = value;
    }

    public TransferFunction GetBottom()
    {
        return bottom;
    }

    public void SetBottom(TransferFunction value)
    {
        bottom = value;
    }

    public TransferFunction GetLeft()
    {
        return left;
    }

    public void SetLeft(TransferFunction value)
    {
        left = value;
    }
}
