/// <summary>
/// An element that is Flow content and also declares Flow as its ChildCount category. Cloning
/// copies the attributes, with no exclusions, into a fresh instance.
/// </summary>
internal sealed class WrapperElement : ElementNode2
{
    public WrapperElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678487947);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Flow;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Flow;
    }

    protected internal override Node2 Clone()
    {
        WrapperElement gv = new WrapperElement();
        DeclarationList.CopyExcept(Attributes(), gv.Attributes(), null);
        return gv;
    }
}
