/// <summary>
/// Represents an "option" node with no element category; cloning copies its content and its
/// attributes through CopyExcept with a null exclusion list.
/// </summary>
internal sealed class OptionElement : TextValue
{
	public const string TagName = "option";

	public override string GetTagName()
	{
		return TagName;
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.None;
	}

	protected internal override CssNodeBase CloneNode()
	{
		OptionElement clone = new OptionElement();
		clone.content = content;
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}
