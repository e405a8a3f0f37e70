/// <summary>
/// Element reporting no content categories of its own and Flow from ChildCount. With no fields to
/// carry, Clone copies every attribute into a new PlainNode.
/// </summary>
internal sealed class PlainNode : ElementNode2
{
    public PlainNode()
    {
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678597289); }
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
        PlainNode copy = new PlainNode();
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), null);
        return copy;
    }
}
