/// <summary>
/// Represents the HTML main element as flow content; cloning builds a new element and copies the
/// attributes into it.
/// </summary>
internal sealed class MainElement2 : SectioningFlowElement
{
	public const string TagName = "main";

	public override string GetTagName()
	{
		return "main";
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.Flow;
	}

	protected internal override CssNodeBase CloneNode()
	{
		MainElement2 clone = new MainElement2();
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}
