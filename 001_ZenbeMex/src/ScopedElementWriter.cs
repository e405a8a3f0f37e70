/// <summary>
/// Writes one element whose body calls the element writer in a fixed order, including the version,
/// the content binder and the stream block writer. After the base class's extra output it adds the
/// binder's output, then an index entry for the block stream, then the blocks themselves. The color
/// writer's encoder is shared three ways. The base class gets an IndexWriter over it, this class
/// keeps it as charMap for its indexed array writer, and WriteLayout uses it for segment building.
/// </summary>
internal sealed class ScopedElementWriter : GlyphMapper2
{
	public ScopedElementWriter(ExportContext6 context, bool firstOption, bool secondOption, ColorStreamWriter colorWriter) : base(context, firstOption, secondOption, new IndexWriter(colorWriter.GetEncoder()), colorWriter)
	{
		this.charMap = colorWriter.GetEncoder();
		this.indexWriter = new IndexedArrayWriter(this.charMap);
		this.binder = new ContentBinder(context, this);
		this.blockWriter = new StreamBlockWriter(context);
	}
	internal void WriteLayout(ValueRunEncoder encoder, int index)
	{
		encoder.BuildSegments(this.charMap.bvbp(), this.charMap.dfoa().ewee(), index);
	}
	protected override void WriteBody(ElementWriter2 writer)
	{
		writer.ayfw();
		writer.ayfz(StringTable.cgza(1247094334), StringTable.cgza(1247093870));
		writer.ayfz(StringTable.cgza(1247093850), StringTable.cgza(1247090880));
		this.eivw().WriteVersion(writer);
		writer.ayfu(StringTable.cgza(1247093835), this.eivo());
		writer.ayfz(StringTable.cgza(1247090867));
		writer.ayfu();
		writer.ayfz(this.binder);
		writer.ayfv();
		writer.ayfz(StringTable.cgza(1247090852), this.blockWriter);
		writer.ayfx();
	}
	protected override void WriteExtras(RenderContext3 context)
	{
		base.WriteExtras(context);
		this.binder.dibz(context);
		this.WriteBlocks(context);
	}
	private void WriteBlocks(RenderContext3 context)
	{
		// The index entry that points at the block stream is written before the block writer emits
		// its content.
		this.indexWriter.brim(this.blockWriter.GetStream(), StringTable.cgza(1247090827));
		this.blockWriter.dibz(context);
	}
	internal CharMapBase GetSettings()
	{
		return this.charMap;
	}
	private readonly CharMapBase charMap;
	private readonly IndexedArrayWriter indexWriter;
	private readonly ContentBinder binder;
	private readonly StreamBlockWriter blockWriter;
}
