internal sealed partial class MetaElement2 : ComponentText {
    public MetaElement2() {
    }

    /// <summary>
    /// Forwards the content to the ComponentText base constructor.
    /// </summary>
    public MetaElement2(string content) : base(content) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678604873);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.Metadata;
    }

    /// <summary>
    /// The clone is built with the parameterless constructor and then receives the name and every
    /// attribute; nothing else is copied here.
    /// </summary>
    protected internal override Node2 Clone() {
        MetaElement2 clone = new MetaElement2();
        clone.name = name;
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
