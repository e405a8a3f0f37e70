/// <summary>
/// Builds from a source group, passing its d() and lun() to d.
/// </summary>
internal sealed class SnapshotWrapper : GroupElement
{
    internal SnapshotWrapper(GroupElement source) : base(source)
    {
        d(source.d());
        d(source.lun());
    }
}
