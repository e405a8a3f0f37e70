using System;

/// <summary>
/// Represents "strong" element.
/// </summary>
/// <remarks>
/// The strong element indicates that its contents have strong importance, seriousness, or urgency. 
/// Browsers typically render the contents in bold type.
/// </remarks>
internal sealed class StrongElement : ParentElement
{
    /// <summary>Tag name of the HTML element</summary>
    public const String TagName = "strong";

    /// <summary>
    /// Gets the element name.
    /// </summary>
    /// <returns>
    /// The element name.
    /// </returns>
    public override String GetTagName()
    {
        return TagName;
    }

    /// <summary>
    /// Gets the type of the element.
    /// </summary>
    /// <returns>
    /// The type of the element.
    /// </returns>
    public override ElementCategory GetNodeType()
    {
        // Both flags are combined, so strong is accepted where either flow or phrasing content is
        // expected.
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }

    /// <summary>
    /// Gets the type of contents the element allows.
    /// </summary>
    /// <returns>
    /// The type of contents.
    /// </returns>
    protected internal override ElementCategory ContentCategory()
    {
        // Children are limited to phrasing content.
        return ElementCategory.Phrasing; // Phrasing elements
    }

    /// <summary>
    /// Returns a duplicate (deep copy) of this instance.
    /// </summary>
    /// <returns>The instance that is a duplication of this instance.</returns>
    protected internal override CssNodeBase CloneNode()
    {
        var clone = new StrongElement();
        // Copies the attributes into the new element's own collection. No child nodes are added to
        // the clone here.
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
