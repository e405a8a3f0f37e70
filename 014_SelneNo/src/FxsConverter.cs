/// <summary>
/// Converts HeadingElement nodes to and from keyed values: WriteElement stores title, level and
/// origin under three decoded keys, and CreateElement rebuilds a heading only when all three can be
/// read back.
/// </summary>
internal sealed class FxsConverter : ElementWriter2
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override string __n0f27a22bbffcad1f005223ae()
	{
		return StringDecoder.DecodeString(312808512);
	}

	public override bool IsApplicable(SceneNode node)
	{
		return node is HeadingElement;
	}

	protected override void WriteElement(SceneNode node, LazyPackageReader writer)
	{
		HeadingElement heading = node as HeadingElement;
		writer.GetLazyReader().cnto(StringDecoder.DecodeString(312808558), heading.Title);
		writer.GetLazyReader().cnto(StringDecoder.DecodeString(312808546), heading.Level);
		writer.GetLazyReader().cntm(StringDecoder.DecodeString(312898894), heading.Origin);
	}

	protected override SceneNode CreateElement(ConfigReader reader)
	{
		// The reads are chained with &&, so a missing or wrongly typed key stops the chain and
		// returns null rather than a partly filled heading.
		if (reader.TryGetString(StringDecoder.DecodeString(312808558), out var title) && reader.cptk(StringDecoder.DecodeString(312898894), out var origin) && reader.TryGetInt(StringDecoder.DecodeString(312808546), out var level))
		{
			return new HeadingElement(origin, level, title);
		}
		return null;
	}
}
