/// <summary>
/// Represents a flow element that always accepts heading elements.
/// </summary>
internal sealed class ValidatingFlowElement : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValidatingFlowElement"/> class.
    /// </summary>
    public ValidatingFlowElement()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678597443);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        return ContentCategory.Flow;
    }
    /// <summary>
    /// Gets a value that defines allowed child elements of the current element.
    /// </summary>
    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Flow;
    }
    /// <summary>
    /// Validates the specified <paramref name="child"/> to be a valid child of the current element.
    /// </summary>
    /// <typeparam name="T">Type of specified node.</typeparam>
    /// <param name="child">Child node to validate.</param>
    /// <returns>Validation result.</returns>
    public override OptionalText2 ValidateChild<T>(T child)
    {
        // Null is refused before GetType is called on the child.
        if ((object) child == null)
            throw new System.ArgumentNullException(StringTable.Lookup(678597468));
        // Only the exact HeadingElement type skips the base checks, so a heading is accepted even
        // where the base rules would reject it. Subclasses of HeadingElement still go through the
        // base.
        if (child.GetType() == typeof (HeadingElement))
            return OptionalText2.Null;
        return base.ValidateChild<T>(child);
    }
    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new ValidatingFlowElement();
        // A null exclusion list copies every attribute.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
