/*
 * Writes one section object to an OffsetTableWriter, followed by the ReportRecord it creates for
 * itself. Export sets the writer's cipher from ResolveAccessor and writes this object's record
 * header. It then writes a bracketed block of fixed entries, the bounds, and the indexes of the
 * cache and the page writer, and closes with a footer. The cache is exported last, so the cache
 * index written inside the block points to an object emitted after this one.
 */
using System.Collections;

internal sealed class ExportableSection : ContextualItem, IObjectExporter
{
	private readonly ReportRecord _cache;

	private readonly ContentPageWriter _pageWriter;

	/// <summary>
	/// The Empty initializer is always replaced by the constructor argument.
	/// </summary>
	private readonly FloatRect _bounds = FloatRect.Empty;

	internal ExportableSection(ConversionContext context, FloatRect bounds, ContentPageWriter pageWriter) : base(context)
	{
		_bounds = bounds;
		_cache = new ReportRecord(context);
		_pageWriter = pageWriter;
	}

	internal ReportRecord GetCache() => _cache;

	/// <summary>
	/// Both dictionaries are ignored, so this path writes exactly what Export writes.
	/// </summary>
	void IObjectExporter.Export(OffsetTableWriter writer, IDictionary first, IDictionary second)
	{
		Export(writer);
	}

	public override void Export(OffsetTableWriter writer)
	{
		// The cipher is set before anything is written, so every entry below goes out with the
		// accessor resolved for this object.
		writer.SetCipher(ResolveAccessor());
		writer.WriteRecord(this);
		writer.WriteOpenMarker();
		writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922785128));
		writer.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922784541));
		writer.WriteEntry(ResourceStrings2.GetString(-922784523), ResourceStrings2.GetString(-922786917));
		writer.WriteEntry(ResourceStrings2.GetString(-922784935), ResourceStrings2.GetString(-922783503));
		writer.WriteEntry(ResourceStrings2.GetString(-922785173), 132);
		writer.WriteEntry(ResourceStrings2.GetString(-922785132), _bounds);
		writer.WriteEntry(ResourceStrings2.GetString(-922784351), _cache.FormatIndex());
		writer.WriteEntry(ResourceStrings2.GetString(-922785166), _pageWriter.FormatIndex());
		writer.WriteNamedHexString(ResourceStrings2.GetString(-922784575), ResourceStrings2.GetString(-922783546));
		writer.WriteCloseMarker();
		writer.WriteFooter();
		// This runs after the footer so the cached record follows this section rather than being
		// nested in its block.
		_cache.Export(writer);
	}
}
