/// <summary>
/// Represents a flow element that accepts phrasing content.
/// </summary>
internal sealed class InlineFlowElement : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InlineFlowElement"/> class.
    /// </summary>
    public InlineFlowElement()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678447836);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // It counts as flow but not phrasing, so a phrasing-only parent rejects it even though its
        // own children must be phrasing.
        return ContentCategory.Flow;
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
        var empty = new InlineFlowElement();
        // A null exclusion list copies every attribute.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
