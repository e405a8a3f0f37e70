/// <summary>
/// Models the "center" element: it reports the Flow content category from both CreateWriter and
/// GetContentCategory, ignores added children, and clones by copying its context's named items into
/// a new instance.
/// </summary>
internal sealed class CenterElement : ElementNode4
{
	public const string TagName = "center";

	public override string GetName2()
	{
		return "center";
	}

	public override ContentCategories CreateWriter()
	{
		return ContentCategories.Flow;
	}

	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Flow;
	}

	protected internal override void AddChild(IStringAttributes child)
	{
	}

	public override DocumentNode CloneElement()
	{
		CenterElement clone = new CenterElement();
		NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), null);
		return clone;
	}
}
