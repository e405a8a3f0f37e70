/// <summary>
/// Carries an archive reader, value source, two metadata readers and a result item for one export.
/// It reports format version 3 when the reader is extended and 1 otherwise. It also builds a Bundle
/// wired with both sinks, flagging when the primary sink is null.
/// </summary>
internal sealed class ExportRequest
{
	private readonly ArchiveReader session;

	private readonly IValueSource target;

	private readonly IMetadataReader sink;

	private readonly IMetadataReader errorSink;

	private readonly ContentItem2 result;

	internal ExportRequest(ArchiveReader session, IValueSource target, IMetadataReader sink, IMetadataReader errorSink, ContentItem2 result)
	{
		this.session = session;
		this.target = target;
		this.sink = sink;
		this.errorSink = errorSink;
		this.result = result;
	}

	public ContentItem2 GetResult()
	{
		return result;
	}

	public int GetFormatVersion()
	{
		if (!session.IsExtended())
		{
			return 1;
		}
		return 3;
	}

	public Bundle CreateBundle()
	{
		Bundle bundle = new Bundle();
		bundle.SetSink(sink);
		bundle.SetErrorSink(errorSink);
		bundle.SetSinkMissing(sink == null);
		return bundle;
	}

	public IValueSource GetTarget()
	{
		return target;
	}

	public IMetadataReader GetSink()
	{
		return sink;
	}

	public ArchiveReader GetSession()
	{
		return session;
	}

	public IMetadataReader GetErrorSink()
	{
		return errorSink;
	}
}
