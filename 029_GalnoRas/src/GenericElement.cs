internal sealed partial class GenericElement : ElementNode2 {
    /// <summary>
    /// Tag names are stored in lower case, so 'Widget' becomes 'widget', and a null tag name throws
    /// from ToLowerInvariant. Categories default to None.
    /// </summary>
    public GenericElement(string tagName) {
        this.tagName = tagName.ToLowerInvariant();
        categories = ContentCategory.None;
    }

    public GenericElement(string tagName, ContentCategory categories) {
        this.tagName = tagName.ToLowerInvariant();
        this.categories = categories;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return tagName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return categories;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.None;
    }

    /// <summary>
    /// ChildCount() is None and this override returns OptionalText2.Null, so any child is accepted.
    /// </summary>
    public override OptionalText2 ValidateChild<T>(T child) {
        return OptionalText2.Null;
    }

    /// <summary>
    /// The clone keeps the tag name and categories and copies all attributes.
    /// </summary>
    protected internal override Node2 Clone() {
        GenericElement clone = new GenericElement(tagName, categories);
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), null);
        return clone;
    }
}
