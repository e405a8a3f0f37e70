/*
 * Represents the HTML header element: it accepts only flow-content children other than nested
 * headers and footers, and it clones itself together with its attributes.
 */
using System;

internal sealed class HeaderElement : SectioningFlowElement
{
    public const string TagName = "header";

    public override string __nf4deaff15f475253b420a0a0()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow;
    }

    public override ErrorMessage ValidateChild<T>(T target)
    {
        // Only the Flow bit is masked and compared, so a child whose category also has other bits
        // set still passes.
        if ((target.GetNodeType() & ElementCategory.Flow) != ElementCategory.Flow)
        {
            return new ErrorMessage(string.Format("Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'", "flow", TagName.ToUpperInvariant(), target.__nf4deaff15f475253b420a0a0().ToUpperInvariant(), target.GetNodeType()));
        }
        Type targetType = target.GetType();
        // Only exact types are compared here, so a subclass of FooterElement2 would not be caught
        // by this check.
        if (targetType == typeof(HeaderElement) || targetType == typeof(FooterElement2))
        {
            return new ErrorMessage(string.Format("Element '{0}' is not permitted child for this HEADER element", target.__nf4deaff15f475253b420a0a0()));
        }
        return ErrorMessage.Empty;
    }

    protected internal override CssNodeBase CloneNode()
    {
        HeaderElement clone = new HeaderElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
