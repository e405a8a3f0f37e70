/// <summary>
/// Models the footer element as a flow-category sectioning node. ValidateChild first rejects any
/// child whose category lacks the Flow bit, and its message reports both element names upper-cased
/// along with the child's category. It then rejects a child whose exact runtime type is
/// HeaderElement or FooterElement2, and otherwise returns ErrorMessage.Empty. CloneNode builds a
/// new footer and copies this element's attributes into it, passing null as the exclusion argument.
/// </summary>
internal sealed class FooterElement2 : SectioningFlowElement
{
    public const string TagName = "footer";

    public override string LocalName
    {
        get { return TagName; }
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow;
    }

    public override ErrorMessage ValidateChild<T>(T child)
    {
        if ((child.GetNodeType() & ElementCategory.Flow) != ElementCategory.Flow)
        {
            return new ErrorMessage(string.Format(
                "Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'",
                "flow",
                TagName.ToUpperInvariant(),
                child.LocalName.ToUpperInvariant(),
                child.GetNodeType()));
        }
        System.Type childType = child.GetType();
        if (childType == typeof(HeaderElement) || childType == typeof(FooterElement2))
        {
            return new ErrorMessage(string.Format("Element '{0}' is not permitted child for this FOOTER element", child.LocalName));
        }
        return ErrorMessage.Empty;
    }

    protected internal override CssNodeBase CloneNode()
    {
        FooterElement2 clone = new FooterElement2();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
