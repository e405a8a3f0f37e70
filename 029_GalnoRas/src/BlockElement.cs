/// <summary>
/// An element whose tag name comes from the string table. It counts as flow content only and
/// accepts only children that carry the flow category. Clone builds a fresh instance and copies all
/// of its attributes.
/// </summary>
internal sealed class BlockElement : ElementNode2 {
    public BlockElement() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678447819);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.Flow;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.Flow;
    }

    protected internal override Node2 Clone() {
        BlockElement clone = new BlockElement();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
