/// <summary>
/// Represents a sectioning element that accepts flow content.
/// </summary>
internal sealed class SectioningElement : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SectioningElement"/> class.
    /// </summary>
    public SectioningElement()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678599294);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // This reports Flow and Sectioning, so FlowElement passes it through the Flow check to
        // its sectioning check.
        return ContentCategory.Flow | ContentCategory.Sectioning;
    }
    /// <summary>
    /// Gets a value that defines allowed child elements of the current element.
    /// </summary>
    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Flow;
    }
    /// <summary>
    /// Not supported; always throws <see cref="System.NotSupportedException"/>.
    /// </summary>
    public override void WriteContent()
    {
        // Always throws, so content must not be written through this type.
        throw new System.NotSupportedException(StringTable.Lookup(678599243));
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new SectioningElement();
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
