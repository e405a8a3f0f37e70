/// <summary>
/// Holds a source flags value, a target and a filter in mutable fields with plain accessors;
/// nothing is validated, and unset fields keep their default values.
/// </summary>
internal sealed class LinkState : BrushData
{
    private EntityFlags source;

    private ContentInfo target;

    private FrameBinding filter;

    public EntityFlags GetSource()
    {
        return this.source;
    }

    public void SetSource(EntityFlags value)
    {
        source = value;
    }

    public ContentInfo GetTarget()
    {
        return this.target;
    }

    public void SetTarget(ContentInfo value)
    {
        target = value;
    }

    public FrameBinding GetFilter()
    {
        return this.filter;
    }

    public void SetFilter(FrameBinding value)
    {
        filter = value;
    }
}
