/// <summary>
/// An element node that reports the Flow and Phrasing categories and declares Phrasing as its
/// ChildCount category. Clone builds a fresh instance and copies the attributes into it with no
/// exclusion list.
/// </summary>
internal sealed class ArticleElement : ElementNode2
{
    // Constructor
    public ArticleElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678618098);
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
        ArticleElement b = new ArticleElement();
        DeclarationList.CopyExcept(Attributes(), b.Attributes(), null);
        return b;
    }
}
