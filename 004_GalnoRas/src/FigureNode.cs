/// <summary>
/// Describes the "figure" element node. It counts as flow content and accepts a figcaption child
/// outright, leaving other children to the base rule. It ignores attributes passed to AddChild, and
/// it clones by copying its named items into a fresh node.
/// </summary>
internal sealed class FigureNode : ElementNode4
{
    public const string TagName = "figure";

    public override string GetName2()
    {
        return TagName;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Flow;
    }

    public override OperationResult ValidateChild<T>(T child)
    {
        if ((object)child != null && child is FigcaptionElement)
        {
            return OperationResult.Accepted;
        }

        return base.ValidateChild(child);
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    public override DocumentNode CloneNode()
    {
        var clone = new FigureNode();
        NamedItemCollection2.CopyItems(this.GetContext(), clone.GetContext(), (string[])null);
        return clone;
    }
}
