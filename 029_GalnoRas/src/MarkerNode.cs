/// <summary>
/// Element that reports no content categories of its own and Flow from ChildCount. Having no
/// fields, it clones by copying every attribute into a new MarkerNode.
/// </summary>
internal sealed class MarkerNode : ElementNode2
{
    public MarkerNode()
    {
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678599113); }
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.None; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.Flow; }
    }

    protected internal override Node2 Clone()
    {
        MarkerNode copy = new MarkerNode();
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), null);
        return copy;
    }
}
