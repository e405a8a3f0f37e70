/// <summary>
/// Models the HTML cite element. It reports flow and phrasing categories from CreateWriter and
/// phrasing from GetContentCategory, ignores attributes passed to AddChild, and clones by copying
/// its context items into a new instance.
/// </summary>
internal sealed class CiteElement : ElementNode4
{
    public const string TagName = "cite";

    public override string GetName2()
    {
        return TagName;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    public override DocumentNode Clone()
    {
        CiteElement clone = new CiteElement();
        NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), (string[])null);
        return clone;
    }
}
