/// <summary>
/// A SectioningNodeBase subclass whose tag name comes from the string table. Its ContentCategories
/// override returns a new instance carrying all of this element's attributes.
/// </summary>
internal sealed class CustomElement2 : SectioningNodeBase {
    public CustomElement2() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678620300);
    }

    protected internal override Node2 ContentCategories() {
        CustomElement2 clone = new CustomElement2();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
