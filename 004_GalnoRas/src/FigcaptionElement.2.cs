/// <summary>
/// Element node for the figcaption tag. It reports its tag name, ContentCategories.None from
/// CreateWriter and the Flow category as its content category. Clone creates a new instance and
/// copies the named items from this node's context into the clone's context.
/// </summary>
internal sealed class FigcaptionElement : ElementNode4
{
    public const string TagName = "figcaption";

    public override string GetName2() => TagName;

    public override ContentCategories CreateWriter() => ContentCategories.None;

    protected internal override ContentCategories GetContentCategory() => ContentCategories.Flow;

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    public override DocumentNode Clone()
    {
        var clone = new FigcaptionElement();
        NamedItemCollection2.CopyItems(this.GetContext(), clone.GetContext(), null);
        return clone;
    }
}
