/// <summary>
/// Writes a fixed sequence of entries, keyed through the string table. First come one string entry
/// and three constant integer entries. Then it writes a rectangle from the origin with the box
/// size, followed by the box width and height as integers. If the base's factory has content, it
/// writes a section followed by that content. Last comes the transform matrix given at
/// construction.
/// </summary>
internal sealed class PageSetupWriter : NodeWriterBase
{
	private readonly TransformMatrix layoutSource;

	private readonly System.Drawing.Size boxSize;

	internal PageSetupWriter(ElementContext layout, TransformMatrix box, System.Drawing.Size boxSize)
		: base(layout, new FontFactory(layout))
	{
		this.boxSize = boxSize;
		layoutSource = box;
	}

	internal override void WriteTo(IBinaryWriter writer)
	{
		writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076951729));
		writer.WriteIntEntry(StringTable2.Lookup(-2076950773), 1);
		writer.WriteIntEntry(StringTable2.Lookup(-2076950578), 1);
		writer.WriteIntEntry(StringTable2.Lookup(-2076950531), 3);
		writer.WriteRectangleEntry(StringTable2.Lookup(-2076951933), new System.Drawing.RectangleF(0f, 0f, boxSize.Width, boxSize.Height));
		writer.WriteIntEntry(StringTable2.Lookup(-2076950557), boxSize.Width);
		writer.WriteIntEntry(StringTable2.Lookup(-2076951010), boxSize.Height);
		if (GetFactory().HasContent())
		{
			writer.WriteSection(StringTable2.Lookup(-2076951895));
			GetFactory().WriteContent(writer);
		}
		writer.WriteTransformEntry(StringTable2.Lookup(-2076951873), GetLayoutSource());
	}

	public TransformMatrix GetLayoutSource()
	{
		return layoutSource;
	}
}
