/// <summary>
/// A layout operation of the track-changes type.
/// </summary>
internal sealed class ChangeTracker3 : OperationBase2
{
    public ChangeTracker3(OperationContext context)
        : base(LayoutType.TrackChanges, context, 0)
    {
    }

    internal override void ApplyChanges()
    {
        // Reset runs before GetChanges, so the layout receives whatever the tracker reports after
        // being reset.
        GetOperation().GetTracker().Reset();
        GetOperation().GetLayout().Apply(GetOperation().GetTracker().GetChanges());
    }
}
