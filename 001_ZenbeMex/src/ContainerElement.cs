/// <summary>
/// Writes itself as a markup element: opens its name, writes its attributes, applies each child in
/// order, then closes.
/// </summary>
internal sealed class ContainerElement : ElementBase4
{
	internal ContainerElement()
		: base(StringTable.GetString(1247036432))
	{
	}

	internal override void WriteTo(IMarkupVisitor visitor)
	{
		visitor.StartElement(GetName());
		GetAttributes().WriteTo(visitor);
		foreach (LayoutNode9 item in GetChildren())
		{
			item.Apply(visitor);
		}
		visitor.EndElement();
	}
}
