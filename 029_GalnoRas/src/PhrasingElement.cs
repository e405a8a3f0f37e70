/// <summary>
/// Represents an element that accepts phrasing content.
/// </summary>
internal sealed class PhrasingElement : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PhrasingElement"/> class.
    /// </summary>
    public PhrasingElement()
    {
    }

    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678621113);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // This element reports no categories of its own, so a parent that requires Flow or
        // Phrasing rejects it.
        return ContentCategory.None;
    }
    /// <summary>
    /// Gets a value that defines allowed child elements of the current element.
    /// </summary>
    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Phrasing;
    }
    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new PhrasingElement();
        // Copies every attribute into a new instance of the same type, so the clone keeps this tag
        // name.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
