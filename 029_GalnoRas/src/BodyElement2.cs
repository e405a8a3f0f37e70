/// <summary>
/// An element whose tag name comes from the string table. Its categories are None, so any parent
/// that uses the base check with a non-empty required category rejects it. It accepts flow
/// children, and Clone copies every attribute.
/// </summary>
internal sealed class BodyElement2 : ElementNode2 {
    public BodyElement2() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678618056);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.None;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.Flow;
    }

    protected internal override Node2 Clone() {
        BodyElement2 clone = new BodyElement2();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
