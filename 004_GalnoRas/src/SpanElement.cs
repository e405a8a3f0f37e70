/*
 * Models the span element. It reports itself as both flow and phrasing content but accepts only
 * phrasing children. A table is also let through by name. Validation returns an empty message for
 * an allowed child and a descriptive one otherwise.
 */
using System;

/// <summary>
/// Represents the HTML <c>span</c> element.
/// </summary>
internal sealed class SpanElement : ParentElement
{
    /// <summary>
    /// The tag name of the element.
    /// </summary>
    public const string TagName = "span";

    public override string ElementName => TagName;

    public override ElementCategory GetNodeType => ElementCategory.Flow | ElementCategory.Phrasing;

    protected internal override ElementCategory ContentCategory => ElementCategory.Phrasing;

    /// <summary>
    /// Throws on a null child. Otherwise it never throws; a rejected child is reported through the
    /// returned message.
    /// </summary>
    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (ValueValidator.IsNull(childElement))
        {
            throw new ArgumentNullException("childElement");
        }

        // The child must have every bit of the Phrasing category. A child that is only Flow fails
        // this check.
        if ((childElement.GetNodeType & ContentCategory) == ContentCategory)
        {
            return ErrorMessage.Empty;
        }

        // Compared by name, ignoring case, so "TABLE" is accepted whatever its category flags are.
        if (childElement.ElementName.Equals("table", StringComparison.OrdinalIgnoreCase))
        {
            return ErrorMessage.Empty;
        }

        return new ErrorMessage(string.Format(
            "Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'",
            "phrasing",
            "SPAN",
            childElement.ElementName.ToUpperInvariant(),
            childElement.GetNodeType));
    }

    /// <summary>
    /// The clone receives a copy of this element's attributes; this method adds no children to it.
    /// </summary>
    protected internal override CssNodeBase CloneNode()
    {
        var clone = new SpanElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
