/// <summary>
/// Phrasing element reporting the Flow and Phrasing categories and Phrasing from ChildCount. It
/// holds no fields of its own, so Clone copies every attribute into a new instance.
/// </summary>
internal sealed class InlineNode : ElementNode2
{
    public InlineNode()
    {
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678618087); }
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Flow | ContentCategory.Phrasing; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.Phrasing; }
    }

    protected internal override Node2 Clone()
    {
        InlineNode copy = new InlineNode();
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), null);
        return copy;
    }
}
