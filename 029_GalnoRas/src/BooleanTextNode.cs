internal sealed partial class BooleanTextNode : ElementNode2
{
    // Constructor for parser.
    internal BooleanTextNode(bool value)
    {
        flag = value;
    }

    public override string TagName()
    {
        // The tag name depends only on the flag: true and false each select a different
        // string-table entry, so the value given to the constructor fixes the tag for the node's
        // lifetime.
        return flag ?
            StringTable.Lookup(678621082) : StringTable.Lookup(678621077);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Flow | ContentCategory.Phrasing;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Phrasing;
    }

    protected internal override Node2 Clone()
    {
        // Passing the same flag gives the clone an identical tag name before the attributes are
        // copied across.
        BooleanTextNode ju = new BooleanTextNode(flag);
        DeclarationList.CopyExcept(Attributes(), ju.Attributes(), null);
        return ju;
    }
}
