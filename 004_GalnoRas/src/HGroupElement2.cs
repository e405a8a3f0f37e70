/*
 * Models the hgroup element, which reports itself as both flow and heading content. ValidateChild
 * limits its children to heading and paragraph elements. CloneNode copies its attributes onto a
 * new element.
 */
using System;

/// <summary>
/// Represents the hgroup element.
/// </summary>
internal sealed class HGroupElement2 : ParentElement
{
    /// <summary>
    /// Stores the tag name of the element.
    /// </summary>
    public const string TagName = "hgroup";

    public override string NodeName
    {
        get { return TagName; }
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow | ElementCategory.Heading;
    }

    protected internal override ElementCategory ContentCategory
    {
        get { return ElementCategory.Heading; }
    }

    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (childElement == null)
            throw new ArgumentNullException("childElement");

        // The check compares exact runtime types, so a subclass of HeadingElement or
        // ParagraphElement is rejected too. A rejected child is reported as a returned
        // ErrorMessage rather than thrown.
        if (childElement.GetType() != typeof (HeadingElement) && childElement.GetType() != typeof (ParagraphElement))
            return
                new ErrorMessage(
                    string.Format(
                        "Only H1-H6 and P elements allowed to be a child of HGROUP element, but not the specified '{0}' element with content category '{1}'",
                        childElement.GetType().Name, childElement.GetNodeType()));

        return ErrorMessage.Empty;
    }

    protected internal override CssNodeBase CloneNode()
    {
        var newElement = new HGroupElement2();
        // Attributes are copied onto the new element, but no child nodes are added to it here.
        AttributeCollection2.CopyExcept(this.GetAttributes(), newElement.GetAttributes(), null);

        return newElement;
    }
}
