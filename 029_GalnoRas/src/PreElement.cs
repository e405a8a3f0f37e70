/// <summary>
/// An element whose tag name comes from the string table. It counts as flow and phrasing content
/// and admits only children that carry the phrasing category. Clone creates a new instance and
/// copies every attribute, excluding none.
/// </summary>
internal sealed class PreElement : ElementNode2 {
    public PreElement() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678623906);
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
        PreElement clone = new PreElement();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
