/*
 * Describes the noscript element, which counts as metadata, flow and phrasing but reports no
 * content category of its own. Child validation throws on a null child and returns an error
 * message for a nested noscript or for a child that is neither flow nor phrasing. It returns
 * ErrorMessage.Empty when the child is accepted. Cloning creates a new instance and copies the
 * attributes into it.
 */
using System;

internal sealed class NoScriptElement2 : ParentElement
{
    public const string TagName = "noscript";

    public override string GetTagName()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Metadata | ElementCategory.Flow | ElementCategory.Phrasing;
    }

    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.None;
    }

    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        T child = childElement;

        if (ValueValidator.IsNull(child))
            throw new ArgumentNullException(nameof(childElement));

        if (child.GetType() == this.GetType())
            return new ErrorMessage("NOSCRIPT element cannot be a child for itself");

        // A child passes if it has either category. One that is only Metadata fails both checks
        // and gets the error.
        if ((childElement.GetNodeType() & (ElementCategory.Phrasing)) != (ElementCategory.Phrasing) &&
            (childElement.GetNodeType() & (ElementCategory.Flow)) != (ElementCategory.Flow))
        {
            return new ErrorMessage($"Only '{"flow or phrasing"}' content is permitted for the '{TagName}' element, while specified element '{childElement.GetTagName().ToUpperInvariant()}' has content category '{childElement.GetNodeType()}'");
        }

        return ErrorMessage.Empty;
    }

    protected internal override CssNodeBase CloneNode()
    {
        var clone = new NoScriptElement2();

        AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), null);

        return clone;
    }
}
