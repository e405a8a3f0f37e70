/// <summary>
/// An element in the Flow and Phrasing categories that declares Phrasing as its ChildCount
/// category. Clone creates a new instance and copies the attributes into it with no exclusions.
/// </summary>
internal sealed class SectionElement : ElementNode2
{
    public SectionElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678599142);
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
        SectionElement ac = new SectionElement();
        DeclarationList.CopyExcept(Attributes(), ac.Attributes(), null);
        return ac;
    }
}
