/// <summary>
/// ParentState subtype, created from a parent state, that also carries one BoundsRecord, read by
/// GetExtra and replaced by SetExtra.
/// </summary>
internal sealed class ExtendedState : ParentState
{
    private BoundsRecord extra;

    internal ExtendedState(ParentState parent) : base(parent)
    {
    }

    internal BoundsRecord GetExtra()
    {
        return this.extra;
    }

    internal void SetExtra(BoundsRecord value)
    {
        this.extra = value;
    }
}
