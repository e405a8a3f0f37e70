/// <summary>
/// Represents a <c>HTML</c> <c>NOSCRIPT</c> element tag.
/// </summary>
internal sealed class NoScriptElement : ElementNode4
{
    /// <summary>
    /// The HTML tag name attribute value for the corresponding element.
    /// </summary>
    public const string TagName = "noscript";

    /// <summary>
    /// The tag name of the element.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName2()
    {
        return TagName;
    }

    /// <summary>
    /// The content category of the element.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Metadata | ContentCategories.Flow | ContentCategories.Phrasing;
    }

    /// <summary>
    /// Computes childs content categories exactly for the element type.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.None;
    }

    /// <summary>
    /// Validates a possibility of specified <paramref name = "childElement" /> to be a child of this element.
    /// </summary>
    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (Validator.IsNull(childElement))
        {
            throw new System.ArgumentNullException("childElement");
        }

        if (childElement.GetType() == GetType())
        {
            return new OperationResult("NOSCRIPT element cannot be a child for itself");
        }

        if ((childElement.CreateWriter() & ContentCategories.Phrasing) != ContentCategories.Phrasing &&
        (childElement.CreateWriter() & ContentCategories.Flow) != ContentCategories.Flow)
        {
            return new OperationResult(string.Format(
            "Only '{0}' content is permitted for the '{1}' element, "
            + "while specified element '{2}' has content category '{3}'", "flow or phrasing", TagName,
            childElement.GetName2().ToUpperInvariant(), childElement.CreateWriter()));
        }

        /* Otherwise valid */
        return OperationResult.Success;
    }

    /// <summary>
    /// Validates an element's own attributes.
    /// </summary>
    protected internal override void AddChild(IStringAttributes attributes)
    {
        /* Nothing, valid as is. */
    }

    /// <summary>
    /// Creates a new <c>NOSCRIPT</c> element.
    /// </summary>
    public override DocumentNode CreateCopy()
    {
        var rv = new NoScriptElement();
        NamedItemCollection2.CopyItems(GetContext(), rv.GetContext(), null);
        return rv;
    }
}
