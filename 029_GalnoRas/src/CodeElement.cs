/// <summary>
/// An element whose tag name comes from the string table. It counts as flow and phrasing content
/// and admits only children that carry the phrasing category. Clone creates a new instance and
/// copies all attributes, excluding none.
/// </summary>
internal sealed class CodeElement : ElementNode2 {
    public CodeElement() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678596849);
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
        CodeElement clone = new CodeElement();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
