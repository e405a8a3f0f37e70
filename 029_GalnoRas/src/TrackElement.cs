/// <summary>
/// An AttributedNodeBase subclass whose tag name comes from the string table and which counts as
/// flow content. Clone builds a new instance and copies all attributes.
/// </summary>
internal sealed class TrackElement : AttributedNodeBase {
    public TrackElement() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678597248);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.Flow;
    }

    protected internal override Node2 Clone() {
        TrackElement clone = new TrackElement();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
