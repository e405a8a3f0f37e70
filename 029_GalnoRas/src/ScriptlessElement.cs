/// <summary>
/// An element whose tag name comes from the string table and which counts as flow and phrasing
/// content. Its ValidateChild throws on a null child and accepts, without any category check, a
/// child whose exact runtime type is PhrasingElement or TextElement2. Every other child goes to the
/// base check, which requires the phrasing category. Clone copies all attributes.
/// </summary>
internal sealed class ScriptlessElement : ElementNode2 {
    public ScriptlessElement() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678621104);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.Flow | ContentCategory.Phrasing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.Phrasing;
    }

    public override OptionalText2 ValidateChild<T>(T child) {
        if (child == null)
            throw new System.ArgumentNullException(StringTable.Lookup(678621069));
        if (child.GetType() == typeof(PhrasingElement) || child.GetType() == typeof(TextElement2))
            return OptionalText2.Null;
        return base.ValidateChild(child);
    }

    protected internal override Node2 Clone() {
        ScriptlessElement clone = new ScriptlessElement();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
