/// <summary>
/// An ObjectNodeBase subclass whose tag name comes from the string table. Its clone is a new
/// instance carrying every attribute.
/// </summary>
internal sealed class SectionElement2 : ObjectNodeBase {
    public SectionElement2() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678619085);
    }

    protected internal override Node2 Clone() {
        SectionElement2 clone = new SectionElement2();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
