/// <summary>
/// Represents the div element, which reports flow as both its own category and its content
/// category.
/// </summary>
internal sealed class DivElement : ParentElement
{
	public const string TagName = "div";

	public override string GetName()
	{
		return "div";
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.Flow;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Flow;
	}

	protected internal override CssNodeBase CloneNode()
	{
		DivElement obj = new DivElement();
		// Only attributes are copied into the clone; no child nodes are added here.
		AttributeCollection2.CopyExcept(GetAttributes(), obj.GetAttributes(), null);
		return obj;
	}
}
