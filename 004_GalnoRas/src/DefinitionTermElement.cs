/// <summary>
/// Models the 'dt' element. Its children must carry the Flow category and may not be sectioning
/// elements, heading elements, HeaderElement or FooterElement2. It reports no category of its own,
/// and cloning copies only its attributes to a fresh element.
/// </summary>
internal sealed class DefinitionTermElement : ParentElement
{
	public const string TagName = "dt";

	public override string GetTagName()
	{
		return "dt";
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.None;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Flow;
	}

	public override ErrorMessage ValidateChild<T>(T child)
	{
		// This is a bitwise test: the child's flags must contain every Flow bit, and other bits
		// may also be set. A Flow element that is also Sectioning therefore passes here and is
		// caught by the next check.
		if ((child.GetNodeType() & ElementCategory.Flow) != ElementCategory.Flow)
		{
			return new ErrorMessage(string.Format("Only elements with the 'Flow' content category are permitted to be the children of the 'DT' element, while specified element '{0}' has content category '{1}'", child.GetTagName(), child.GetNodeType()));
		}
		if ((child.GetNodeType() & ElementCategory.Sectioning) == ElementCategory.Sectioning)
		{
			return new ErrorMessage(string.Format("DT element cannot have a sectioning descendants, to which a specified child '{0}' belongs", child.GetTagName()));
		}
		if ((child.GetNodeType() & ElementCategory.Heading) == ElementCategory.Heading)
		{
			return new ErrorMessage(string.Format("DT element cannot have a heading descendants, to which a specified child '{0}' belongs", child.GetTagName()));
		}
		// These are exact type matches, so a subclass of HeaderElement or FooterElement2 is not
		// caught by these two checks.
		if (child.GetType() == typeof(HeaderElement))
		{
			return new ErrorMessage("Specified HEADER element cannot be a descendant of DT element");
		}
		if (child.GetType() == typeof(FooterElement2))
		{
			return new ErrorMessage("Specified FOOTER element cannot be a descendant of DT element");
		}
		return ErrorMessage.Empty;
	}

	protected internal override CssNodeBase CloneNode()
	{
		DefinitionTermElement clone = new DefinitionTermElement();
		// Only attributes move to the clone; no children are copied here.
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}
