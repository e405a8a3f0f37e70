/// <summary>
/// Holds a parent record, three mesh elements and metadata, each read through a public getter and
/// written only through a private setter. ReadValue consumes nothing and returns 0, and GetChildren
/// exposes just the tertiary element as this node's child.
/// </summary>
internal sealed class SegmentLinkHolder : ContentBlock, INodeOwner, IChildProvider
{
    private OwnerRecord parent;
    private IMeshElement primary;
    private IMeshElement secondary;
    private IMeshElement tertiary;
    private NodeMetadata metadata;

    public OwnerRecord Parent()
    {
        return this.parent;
    }

    private void SetParent(OwnerRecord value)
    {
        this.parent = value;
    }

    public IMeshElement Primary()
    {
        return this.primary;
    }

    private void SetPrimary(IMeshElement value)
    {
        this.primary = value;
    }

    public IMeshElement Secondary()
    {
        return this.secondary;
    }

    private void SetSecondary(IMeshElement value)
    {
        this.secondary = value;
    }

    public IMeshElement Tertiary()
    {
        return this.tertiary;
    }

    private void SetTertiary(IMeshElement value)
    {
        this.tertiary = value;
    }

    public NodeMetadata Metadata()
    {
        return this.metadata;
    }

    private void SetMetadata(NodeMetadata value)
    {
        this.metadata = value;
    }

    /// <summary>
    /// Both arguments are ignored and the result is always 0, so reading leaves every field as it
    /// was.
    /// </summary>
    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 0;
    }

    /// <summary>
    /// Primary and secondary are not reported as children; when tertiary is unset the array still
    /// has one element, which is null.
    /// </summary>
    public IMeshElement[] GetChildren()
    {
        return new IMeshElement[] { Tertiary() };
    }
}
