/// <summary>
/// Writes its output as a chunk. BeforeWrite registers the output stream with the context and
/// builds a chunk of that stream's length, which WriteExtra and WriteContent then write, so
/// BeforeWrite must run first.
/// </summary>
internal sealed class TextRunNode : LinkedNodeBase2
{
	private Chunk chunk;
	internal TextRunNode(ElementContext context, ElementOptions options)
		: base(context, options)
	{ }
	protected override void BeforeWrite()
	{
		GetContext().AddStream(Output());
		chunk = new Chunk(GetSource());
		chunk.SetLength((int)Output().Length);
	}
	protected override void WriteExtra(IClipboardLoader loader)
	{
		base.WriteExtra(loader);
		chunk.WriteTo(loader);
	}
	internal override void WriteContent(IBinaryWriter writer)
	{
		writer.WriteBlockEntry(StringTable2.Lookup(-2076952066), (BlockWriter)chunk);
	}
	internal override string GetDisplayName()
	{
		return StringTable2.Lookup(-2076952081);
	}
}
