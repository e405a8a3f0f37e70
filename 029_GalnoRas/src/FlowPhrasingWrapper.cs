/// <summary>
/// Represents a flow and phrasing element based on <see cref="AttributedNodeBase"/>.
/// </summary>
internal sealed class FlowPhrasingWrapper : AttributedNodeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FlowPhrasingWrapper"/> class.
    /// </summary>
    public FlowPhrasingWrapper()
    {
    }

    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678623928);
    }

    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // Categories are fixed at Flow | Phrasing, whatever the attributes hold.
        return ContentCategory.Flow | ContentCategory.Phrasing;
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new FlowPhrasingWrapper();
        // A null exclusion list copies every attribute.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
