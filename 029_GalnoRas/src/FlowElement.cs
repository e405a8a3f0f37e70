/// <summary>
/// Represents an element that accepts flow content.
/// </summary>
internal sealed class FlowElement : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FlowElement"/> class.
    /// </summary>
    public FlowElement()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678600550);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // This element reports no categories, so a parent that requires Flow rejects it. That
        // includes another FlowElement, whose first check below fails.
        return ContentCategory.None;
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
        // The checks run in order and the first failure wins. A child must carry the Flow flag,
        // must not be sectioning or heading content, and must not be one of two excluded types.
        if ((((Node2) (object) child).ContentCategories() & ContentCategory.Flow) != ContentCategory.Flow)
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678600573), (object) child.TagName(), (object) ((Node2) (object) child).ContentCategories()));
        }
        if ((((Node2) (object) child).ContentCategories() & ContentCategory.Sectioning) == ContentCategory.Sectioning)
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678600401), (object) child.TagName()));
        }
        if ((((Node2) (object) child).ContentCategories() & ContentCategory.Heading) == ContentCategory.Heading)
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678600305), (object) child.TagName()));
        }
        // Matched by exact runtime type, not by category, because this type passes the Flow check
        // above.
        if (child.GetType() == typeof (SelfNestingElement))
        {
            return new OptionalText2(StringTable.Lookup(678600092));
        }
        if (child.GetType() == typeof (FlowContentNode))
            return new OptionalText2(StringTable.Lookup(678600144));
        return OptionalText2.Null;
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new FlowElement();
        // A null exclusion list copies every attribute. Only attributes are carried over here, not
        // child nodes.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }

}
