/// <summary>
/// An element that belongs to no content category itself but declares Heading and Phrasing as its
/// ChildCount categories. Cloning copies the attributes into a new instance.
/// </summary>
internal sealed class HeadingElement : ElementNode2
{
    public HeadingElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678597904);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.None;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Heading | ContentCategory.Phrasing;
    }

    protected internal override Node2 Clone()
    {
        HeadingElement l = new HeadingElement();
        DeclarationList.CopyExcept(Attributes(), l.Attributes(), null);
        return l;
    }
}
