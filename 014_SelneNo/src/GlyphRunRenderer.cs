/// <summary>
/// Renders a tag block's glyphs: an index or tag name picks a UshortBlock from the collection, the
/// source is opened on that block, and then each glyph index in order gets a font object from the
/// factory, which draws itself into the source.
/// </summary>
internal sealed class GlyphRunRenderer : IEventWriter
{
	private TagCollection tags;

	private RuleOptions options;

	private IFontFactory fontFactory;

	internal GlyphRunRenderer(TagCollection tagCollection, RuleOptions ruleOptions, IFontFactory factory)
	{
		if (tagCollection == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522869585));
		}
		tags = tagCollection;
		options = ruleOptions;
		fontFactory = factory;
	}

	public void RenderByIndex(int index, ScanSource source)
	{
		Render(tags[index], source);
	}

	public void RenderByName(string name, ScanSource source)
	{
		Render(tags.FindByTag(name), source);
	}

	private void Render(UshortBlock block, ScanSource source)
	{
		if (block == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522869540));
		}
		source.BeginBlock(block);
		ushort[] glyphIndexes = block.ToArray();
		foreach (ushort index in glyphIndexes)
		{
			fontFactory.CreateFont(options, index).Render(source);
		}
	}
}
