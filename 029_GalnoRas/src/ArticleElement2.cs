/// <summary>
/// An element whose tag name comes from the string table. It counts as both flow and phrasing
/// content and accepts only children that carry the phrasing category. Clone makes a fresh instance
/// and copies every attribute, with no keys excluded.
/// </summary>
internal sealed class ArticleElement2 : ElementNode2 {
    public ArticleElement2() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678599265);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.Flow | ContentCategory.Phrasing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.Phrasing;
    }

    protected internal override Node2 Clone() {
        ArticleElement2 clone = new ArticleElement2();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
