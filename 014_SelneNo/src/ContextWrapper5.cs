/// <summary>
/// Named property collection taking root's styles name, whose CreateCursor always returns that same
/// root entity.
/// </summary>
internal sealed class ContextWrapper5 : NamedPropertyCollection
{
    private EntityBase root;

    public ContextWrapper5(EntityBase root)
        : base(root.GetPropertyContainer().GetStylesName())
    {
        this.root = root;
    }

    public override EntityBase CreateCursor()
    {
        return root;
    }
}
