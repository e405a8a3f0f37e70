/// <summary>
/// Abstract base for elements in the Flow and Sectioning categories that report Flow from
/// ChildCount.
/// </summary>
internal abstract class SectioningNodeBase : ElementNode2
{
    protected SectioningNodeBase()
    {
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Flow | ContentCategory.Sectioning; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.Flow; }
    }
}
