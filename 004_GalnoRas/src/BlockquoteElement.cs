using System;

/// <summary>
/// The cite attribute lives in a field and reaches the attribute map only through Finish.
/// </summary>
internal sealed class BlockquoteElement : ParentElement, IFinalizable
{
    /// <summary>
    /// Represents name of blockquote HTML tag.
    /// </summary>
    public const string TagName = "blockquote";

    private string cite;

    /// <summary>
    /// Gets cite attribute value.
    /// </summary>
    public string GetCite()
    {
        return cite;
    }

    /// <summary>
    /// Sets cite attribute value.
    /// </summary>
    public void SetCite(string value)
    {
        // Null clears cite; any other string must parse as a relative or absolute URI, otherwise
        // this throws and the old value stays.
        if (value == null)
        {
            cite = null;
            return;
        }
        Uri uri;
        if (!Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out uri))
        {
            throw new ArgumentException("Specified URI is invalid", "value");
        }
        cite = value;
    }

    /// <summary>
    /// Returns name of HTML tag.
    /// </summary>
    /// <returns>Name of HTML tag</returns>
    public override string GetTagName()
    {
        return TagName;
    }

    /// <summary>
    /// Returns category of HTML tag.
    /// Allowed tags according to <a href="https://dev.w3.org/html5/spec-preview/content-models.html">https://dev.w3.org/html5/spec-preview/content-models.html</a>:
    /// Flow, Sectioning.
    /// </summary>
    /// <returns>Category of HTML tag</returns>
    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow | ElementCategory.Sectioning;
    }

    /// <summary>
    /// Returns categories for descendants.
    /// Allowed tags according to <a href="https://dev.w3.org/html5/spec-preview/content-models.html">https://dev.w3.org/html5/spec-preview/content-models.html</a>:
    /// Flow.
    /// </summary>
    /// <returns>Categories for descandants</returns>
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Flow;
    }

    /// <summary>
    /// Until this runs, the attribute map can hold a cite that differs from the field. Null removes
    /// the attribute, otherwise it is overwritten.
    /// </summary>
    public void Finish()
    {
        if (cite == null)
        {
            attributes.Remove("cite");
            return;
        }
        attributes.SetAttribute("cite", cite);
    }

    /// <summary>
    /// Clones an existent element.
    /// </summary>
    /// <returns>The cloned element</returns>
    protected internal override CssNodeBase CloneNode()
    {
        BlockquoteElement clone = new BlockquoteElement();
        clone.cite = cite;

        // cite is left out of the copy because the clone's field already carries it and Finish
        // writes it back.
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), new string[] { "cite" });

        return clone;
    }

    /// <summary>
    /// Creates the instance of BlockquoteElement element with provided attributes.
    /// This method is used by HTML parser.
    /// </summary>
    /// <param name="attributes">Attributes</param>
    /// <returns>The BlockquoteElement element</returns>
    internal static BlockquoteElement ReadFrom(AttributeCollection2 attributes)
    {
        BlockquoteElement status = new BlockquoteElement();
        // With no attributes the element is returned with a null cite.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes))
        {
            return status;
        }

        string citeValue = attributes.GetValue("cite");
        if (citeValue != null)
        {
            Uri uri;
            // Unlike SetCite, an unparsable cite is dropped silently here, so reading never throws
            // for it.
            if (Uri.TryCreate(citeValue, UriKind.RelativeOrAbsolute, out uri))
            {
                status.cite = citeValue;
            }
        }

        // Clone attributes map
        AttributeCollection2.CopyExcept(attributes, status.GetAttributes(), new string[] { "cite" });

        return status;
    }
}
