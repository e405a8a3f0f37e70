/// <summary>
/// Represents a flow and phrasing element that accepts phrasing content.
/// </summary>
internal sealed class TextualElement : ElementNode2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TextualElement"/> class.
    /// </summary>
    public TextualElement()
    {
    }

    public TextualElement(string text)
    {
        // Null or empty text adds no child; whitespace-only text is still passed to SetChild.
        if (!string.IsNullOrEmpty(text))
        {
            this.SetChild(text);
        }
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678447870);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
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
    /// Validates the specified <paramref name="child"/> to be a valid child of the current element.
    /// </summary>
    /// <typeparam name="T">Type of specified node.</typeparam>
    /// <param name="child">Child node to validate.</param>
    /// <returns>Validation result.</returns>
    public override OptionalText2 ValidateChild<T>(T child)
    {
        if (Validation.IsNull((object) child))
            throw new System.ArgumentNullException(StringTable.Lookup(678617996));
        // The child must carry every flag in ChildCount, which here is Phrasing. One tag name,
        // compared case-insensitively, is accepted even without it.
        if ((((Node2) (object) child).ContentCategories() & ((ElementNode2) this).ChildCount()) != ((ElementNode2) this).ChildCount())
        {
            if (child.TagName().Equals(StringTable.Lookup(678577594), System.StringComparison.OrdinalIgnoreCase))
                return OptionalText2.Null;
            return new OptionalText2(string.Format(StringTable.Lookup(678594099), new object[4]
            {
                (object) StringTable.Lookup(678618009),
                (object) StringTable.Lookup(678618090),
                (object) child.TagName().ToUpperInvariant(),
                (object) ((Node2) (object) child).ContentCategories()
            }));
        }
        return OptionalText2.Null;
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var empty = new TextualElement();
        // A null exclusion list copies every attribute.
        DeclarationList.CopyExcept(Attributes(), empty.Attributes(), (string[]) null);
        return (Node2) empty;
    }
}
