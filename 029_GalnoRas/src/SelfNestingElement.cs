/// <summary>
/// Represents a flow element that cannot contain itself.
/// </summary>
internal sealed class SelfNestingElement : SectioningNodeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SelfNestingElement"/> class.
    /// </summary>
    public SelfNestingElement()
    {
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678620768);
    }


    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // This type reports Flow, so it passes its own Flow check. The exact type test below is
        // what stops it nesting in itself.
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
        // A child without the Flow flag is refused. The message uses this tag and the child tag,
        // both in upper case, plus the child categories.
        if ((((Node2) (object) child).ContentCategories() & ContentCategory.Flow) != ContentCategory.Flow)
            return new OptionalText2(string.Format(StringTable.Lookup(678594099), new object[4]
            {
                (object) StringTable.Lookup(678621145),
                (object) StringTable.Lookup(678620768).ToUpperInvariant(),
                (object) child.TagName().ToUpperInvariant(),
                (object) ((Node2) (object) child).ContentCategories()
            }));
        System.Type childType = child.GetType();
        // Only the direct child is tested by exact type. Deeper descendants are validated by their
        // own parents when they are added.
        if (childType == typeof (SelfNestingElement) || childType == typeof (FlowContentNode))
            return new OptionalText2(string.Format(StringTable.Lookup(678620787), (object) child.TagName()));
        return OptionalText2.Null;
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new SelfNestingElement();
        // A null exclusion list copies every attribute.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
