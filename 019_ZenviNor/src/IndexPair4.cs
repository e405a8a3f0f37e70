/// <summary>
/// A mutable holder that pairs two int indices with an owner.
/// </summary>
internal sealed class IndexPair4
{
    private int primaryIndex;
    private int secondaryIndex;
    private ExtensionData owner;

    /// <summary>
    /// Defaults are set through the setters, so a new instance has a null owner and both indices at
    /// -1 rather than 0.
    /// </summary>
    internal IndexPair4()
    {
        this.SetOwner(null);
        this.SetPrimaryIndex(-1);
        this.SetSecondaryIndex(-1);
    }

    internal int GetPrimaryIndex()
    {
        return this.primaryIndex;
    }

    internal void SetPrimaryIndex(int value)
    {
        this.primaryIndex = value;
    }

    internal int GetSecondaryIndex()
    {
        return this.secondaryIndex;
    }

    internal void SetSecondaryIndex(int value)
    {
        this.secondaryIndex = value;
    }

    internal ExtensionData GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(ExtensionData value)
    {
        this.owner = value;
    }
}
