/// <summary>
/// A segment created with the given index and both other base values set to 0, holding a reference
/// to its jtt owner.
/// </summary>
internal sealed class SizedItem : SegmentInfo
{
    private readonly jtt owner;

    internal SizedItem(int index, jtt owner) : base(index, 0, 0)
    {
        this.owner = owner;
    }

    internal jtt GetOwner()
    {
        return owner;
    }
}
