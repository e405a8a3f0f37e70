/// <summary>
/// An element in the Flow and Phrasing categories that also declares Phrasing as its ChildCount
/// category. Cloning copies the attributes, with no exclusion list, into a new instance.
/// </summary>
internal sealed class SpanElement : ElementNode2
{
    public SpanElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678486899);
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
        SpanElement o = new SpanElement();
        DeclarationList.CopyExcept(Attributes(), o.Attributes(), null);
        return o;
    }
}
