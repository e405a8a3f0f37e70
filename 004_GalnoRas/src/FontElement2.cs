/// <summary>
/// Represents a font element node: it reports its tag name, counts as both flow and phrasing
/// content, gives Phrasing as its content category, and clones by copying its attributes into a new
/// instance through CopyExcept.
/// </summary>
internal sealed class FontElement2 : ParentElement
{
	public const string TagName = "font";

	public override string __nf4deaff15f475253b420a0a0()
	{
		return FontElement2.TagName;
	}

	public override ElementCategory GetNodeType()
	{
		return ElementCategory.Flow | ElementCategory.Phrasing;
	}

	protected internal override ElementCategory ContentCategory()
	{
		return ElementCategory.Phrasing;
	}

	protected internal override CssNodeBase CloneNode()
	{
		FontElement2 fontElement = new FontElement2();
		AttributeCollection2.CopyExcept(this.GetAttributes(), fontElement.GetAttributes(), null);
		return fontElement;
	}
}
