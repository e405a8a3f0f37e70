/// <summary>
/// Adds a Block-kind attribute, a marker attribute and a 40-pixel length for a node; the marker
/// kind counts ancestors bearing one of four looked-up names: none gives Disc, one Circle, two or
/// more Square.
/// </summary>
internal sealed class ListStyleRule : RuleBase
{
	public ListStyleRule()
	{
	}
	protected override void ApplyListStyle(IStyledNode2 node, RuleSink sink)
	{
		sink.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Block));
		int depth = 0;
		// The walk stops at two matches, since deeper nesting still maps to Square.
		for (INode2 parent = ((INode2)node).Parent2(); parent != null; parent = parent.Parent2())
		{
			if (parent.GetName() == StringTable2.Lookup(-2076441968) || parent.GetName() == StringTable2.Lookup(-2076441959) || parent.GetName() == StringTable2.Lookup(-2076849706) || parent.GetName() == StringTable2.Lookup(-2076440749))
			{
				depth++;
				if (depth >= 2)
				{
					break;
				}
			}
		}
		ValueKind3 markerKind;
		switch (depth)
		{
		case 0:
			markerKind = ValueKind3.Disc;
			break;
		case 1:
			markerKind = ValueKind3.Circle;
			break;
		default:
			markerKind = ValueKind3.Square;
			break;
		}
		sink.Add(new NamedAttribute(StringTable2.Lookup(-2076429561), markerKind));
		sink.Add(new NamedAttribute(StringTable2.Lookup(-2076430252), new CssNumber(40.0, LengthUnit.Pixel)));
	}
}
