/// <summary>
/// Represents an element that accepts only a fixed set of child tags and no text.
/// </summary>
internal sealed class ChildElementContainer : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ChildElementContainer"/> class.
    /// </summary>
    public ChildElementContainer()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678618285);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // Both the categories and ChildCount are None; children are accepted only by tag name in
        // ValidateChild.
        return ContentCategory.None;
    }
    /// <summary>
    /// Gets a value that defines allowed child elements of the current element.
    /// </summary>
    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.None;
    }
    /// <summary>
    /// Validates the specified <paramref name="child"/> to be a valid child of the current element.
    /// </summary>
    /// <typeparam name="T">Type of specified node.</typeparam>
    /// <param name="child">Child node to validate.</param>
    /// <returns>Validation result.</returns>
    public override OptionalText2 ValidateChild<T>(T child)
    {
        if (Validation.IsNull((object) child))
            throw new System.ArgumentNullException(StringTable.Lookup(678618276));
        // A child is accepted only if its tag equals one of four names, using ordinal,
        // case-sensitive string comparison. Any other tag is refused whatever its categories.
        if (child.TagName() != StringTable.Lookup(678618756) && child.TagName() != StringTable.Lookup(678618771) && child.TagName() != StringTable.Lookup(678469870) && child.TagName() != StringTable.Lookup(678599124))
            return new OptionalText2(string.Format(StringTable.Lookup(678618289), (object) child.TagName()));
        return OptionalText2.Null;
    }
    /// <summary>
    /// Gets value indicating whether this element can contain text.
    /// </summary>
    public override bool AllowsChildren()
    {
        // Text is not allowed, and GetChild and SetChild below throw for the same reason.
        return false;
    }
    /// <summary>
    /// Not supported; always throws <see cref="System.InvalidOperationException"/>.
    /// </summary>
    public override ElementNode2 GetChild(string value)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678618129));
    }


    /// <summary>
    /// Not supported; always throws <see cref="System.InvalidOperationException"/>.
    /// </summary>
    public override ElementNode2 SetChild(string value)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678618129));
    }
    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new ChildElementContainer();
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }

    public System.Collections.Generic.List<TableCellElementBase> ChildElements()
    {
        // Returns only TableCellElementBase children, in child order, and skips every other type.
        // Capacity starts at the full child count and is trimmed, since the result can be shorter.
        System.Collections.Generic.List<TableCellElementBase> source = new System.Collections.Generic.List<TableCellElementBase>(this.ChildNodeCount());
        using (System.Collections.Generic.IEnumerator<Node2> enumerator = this.ChildNodes().GetEnumerator())
        {
            TableCellElementBase cell;
            while (enumerator.MoveNext())
            {
                if ((object) (cell = enumerator.Current as TableCellElementBase) != null)
                    source.Add(cell);
            }
        }
        // A new list is built on each call, so changing it does not change the element's children.
        source.TrimExcess();
        return source;
    }
}
