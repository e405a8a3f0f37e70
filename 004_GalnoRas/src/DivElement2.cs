/// <summary>
/// Models a div element as flow content. Both content-category methods report Flow, and AddChild
/// ignores any child. CloneNode builds a new div and copies only the named items from this node's
/// context into the clone's.
/// </summary>
internal sealed class DivElement2 : ElementNode4 {
	public const string TagName = "div";

	public override string GetName2()
	{
		return TagName;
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

	public override DocumentNode CloneNode()
	{
		DivElement2 clone = new DivElement2();
		NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), null);
		return clone;
	}
}
