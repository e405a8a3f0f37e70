/// <summary>
/// Holds a depth; FindAncestor resolves the effect at depth minus one, or returns null for depth
/// zero or a null resolver.
/// </summary>
internal class ColorLayer : RowFormatBase
{
    private int depth;

    public ColorLayer()
    {
    }

    internal int Depth()
    {
        return this.depth;
    }

    internal void SetDepth(int depth)
    {
        this.depth = depth;
    }

    public FormatSet FindAncestor(IThemeResolver resolver)
    {
        return (this.Depth() != 0 && resolver != null) ? resolver.ResolveEffect(this.Depth() - 1) : null;
    }
}
