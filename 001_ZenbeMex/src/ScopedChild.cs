/// <summary>
/// Counted item that keeps a reference to its owner.
/// </summary>
internal sealed class ScopedChild : CountedItem
{
    private readonly OwnerRef3 owner;

    /// <summary>
    /// Initializes new instance of this class.
    /// </summary>
    public ScopedChild(OwnerRef3 d, RandomSource3 e) : base(e, ScopeFactory.Create(d))
    {
        owner = d;
    }

    /// <summary>
    /// Returns the owner.
    /// </summary>
    public OwnerRef3 GetOwner()
    {
        return owner;
    }
}
