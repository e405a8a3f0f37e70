internal sealed partial class ResourceRef : ValueNodeBase
{
    private readonly CssLength left;
    private readonly RightPart right;

    /// <summary>
    /// Passes the value to the one-argument constructor; left and right are readonly and fixed
    /// after construction.
    /// </summary>
    internal static ResourceRef Create(ValueBase value)
    {
        return new ResourceRef(value);
    }

    /// <summary>
    /// Tests the stored left field itself for null.
    /// </summary>
    public bool IsLeftMissing()
    {
        return left == null;
    }

    public SizedStyleKey GetLeft()
    {
        return left;
    }

    public RightPart GetRight()
    {
        return right;
    }
}
