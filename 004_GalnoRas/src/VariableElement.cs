/*
 * Models the HTML var element, with tag name "var". GetNodeType reports it as Flow and Phrasing,
 * and ContentCategory returns Phrasing.
 */
using System.Runtime.CompilerServices;

internal sealed class VariableElement : ParentElement
{
	public const string TagName = "var";

	[SpecialName]
	public override string __nf4deaff15f475253b420a0a0()
	{
		return TagName;
	}

	[SpecialName]
	public override ElementCategory GetNodeType()
	{
		return ElementCategory.Flow | ElementCategory.Phrasing;
	}

	[SpecialName]
	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Phrasing;
	}

	protected internal override CssNodeBase CloneNode()
	{
		VariableElement clone = new VariableElement();
		// The clone receives this element's attributes through CopyExcept, and no other state is
		// set here.
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}
