internal sealed partial class CustomElement : AttributedNodeBase
{
    /// <summary>
    /// The name is lowercased with the invariant culture so the tag does not depend on the current
    /// culture; a null name throws here.
    /// </summary>
    public CustomElement(string name)
    {
        // Copy the name value.
        this.name = name.ToLowerInvariant();

        // Copy the default category.
        category = ContentCategory.None;
    }

    public CustomElement(string name, ContentCategory category)
    {
        // Copy the name value.
        this.name = name.ToLowerInvariant();

        // Copy the element category.
        this.category = category;
    }

    public override string TagName()
    {
        return name;
    }

    public override ContentCategory Categories()
    {
        return category;
    }

    protected internal override Node2 Clone()
    {
        // The stored name is already lowercase, so lowercasing it again does not change it.
        CustomElement id = new CustomElement(name, category);
        DeclarationList.CopyExcept(Attributes(), id.Attributes(), null);
        return id;
    }
}
