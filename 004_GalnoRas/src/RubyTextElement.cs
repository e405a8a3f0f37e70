/// <summary>
/// Element for the "rt" tag, with no node category of its own but phrasing content; cloning creates
/// a new element and copies attributes, passing null as the exclusion argument.
/// </summary>
sealed class RubyTextElement : ParentElement
{
	public new const string TagName = "rt";

	public override string GetTagName()
	{
		return TagName;
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.None;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Phrasing;
	}

	protected internal override CssNodeBase CloneNode()
	{
		var copy = new RubyTextElement();
		AttributeCollection2.CopyExcept(GetAttributes(), copy.GetAttributes(), null);
		return copy;
	}
}
