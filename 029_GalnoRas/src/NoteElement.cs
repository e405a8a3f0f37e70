internal sealed class NoteElement : SectioningNodeBase {
    public NoteElement() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678621029);
    }

    /// <summary>
    /// Returns a new NoteElement carrying a copy of every attribute and no children.
    /// </summary>
    protected internal override Node2 ContentCategories() {
        NoteElement clone = new NoteElement();
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
