/// <summary>
/// Adds a revision number to InstanceState; CopyRevisionFrom copies the other marker's revision,
/// then its base state through CopyFrom.
/// </summary>
internal sealed class RevisionMarker : InstanceState
{
    private uint revision;
    public RevisionMarker(InstanceState other) : base(other)
    {
    }
    public uint GetRevision()
    {
        return this.revision;
    }
    public void SetRevision(uint value)
    {
        this.revision = value;
    }
    public void CopyRevisionFrom(RevisionMarker other)
    {
        this.SetRevision(other.GetRevision());
        this.CopyFrom(other);
    }
}
