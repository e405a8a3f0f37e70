/// <summary>
/// Serializes outline-item nodes. Accepts selects them, WriteContent stores the title, level and
/// origin under three keys through the target's cache, and CreateNode rebuilds a node from the same
/// keys, returning null unless all three can be read.
/// </summary>
internal sealed class OutlineItemSerializer : NodeSerializer
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetTagName()
	{
		return StringTable.DecodeString(2109718204);
	}

	public override bool Accepts(Aspose.Rendering.GarmenixNode node)
	{
		return node is Aspose.Rendering.GarmenixOutlineItem;
	}

	protected override void WriteContent(Aspose.Rendering.GarmenixNode node, StreamBackedSource2 target)
	{
		Aspose.Rendering.GarmenixOutlineItem garmenixOutlineItem = node as Aspose.Rendering.GarmenixOutlineItem;
		target.GetCache().ajwz(StringTable.DecodeString(2109505400), garmenixOutlineItem.Title());
		target.GetCache().ajwz(StringTable.DecodeString(2109718226), garmenixOutlineItem.Level());
		target.GetCache().ajwy(StringTable.DecodeString(2109649717), garmenixOutlineItem.Origin());
	}

	protected override Aspose.Rendering.GarmenixNode CreateNode(NodeValueParser parser)
	{
		// The && chain stops at the first value that cannot be read, so later keys are not parsed
		// once an earlier one fails, and the node is built only when title, origin and level are
		// all present.
		if (parser.TryGetString(StringTable.DecodeString(2109505400), out string title) && parser.TryGetPointF(StringTable.DecodeString(2109649717), out System.Drawing.PointF origin) && parser.TryGetInt32(StringTable.DecodeString(2109718226), out int level))
		{
			return new Aspose.Rendering.GarmenixOutlineItem(origin, level, title);
		}
		return null;
	}
}
