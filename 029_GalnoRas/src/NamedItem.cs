/// <summary>
/// A layout node that adds a label and an optional flag. Subclasses can reassign the label. The
/// flag is fixed at construction.
/// </summary>
internal abstract class NamedItem : LayoutNode2
{
    protected string label;
    private readonly bool optional;

    protected NamedItem( StringSlice source, LayoutNode2 parent, string label, bool optional ) : base( source, parent )
    {
        this.label = label;
        this.optional = optional;
    }

    public string GetLabel()
    {
        return label;
    }

    public bool IsOptional()
    {
        return optional;
    }
}
