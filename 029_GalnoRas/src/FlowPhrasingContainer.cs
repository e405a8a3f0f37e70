/// <summary>
/// Represents a flow and phrasing element that accepts phrasing content.
/// </summary>
internal sealed class FlowPhrasingContainer : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FlowPhrasingContainer"/> class.
    /// </summary>
    public FlowPhrasingContainer()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678623914);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // It counts as both flow and phrasing, so a parent requiring either accepts it. Its own
        // children are limited to phrasing.
        return ContentCategory.Flow | ContentCategory.Phrasing;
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
        var empty = new FlowPhrasingContainer();
        // Copies every attribute into a new instance of the same type, so the clone keeps this tag
        // name.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
