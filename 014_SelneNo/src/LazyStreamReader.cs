/// <summary>
/// Keeps a stream and builds its NodeWriter on the first CreateView call, then reuses it. Each call
/// returns a new NodeRenderer over this reader.
/// </summary>
internal sealed class LazyStreamReader : ReaderBase
{
	private NodeWriter nodeWriter;

	private System.IO.Stream stream;

	private bool loaded;

	public bool IsLoaded()
	{
		return loaded;
	}

	public void SetLoaded(bool value)
	{
		loaded = value;
	}

	public NodeWriter Reader()
	{
		return nodeWriter;
	}

	public LazyStreamReader(System.IO.Stream stream)
	{
		this.stream = stream;
	}

	public NodeRenderer CreateView()
	{
		if (nodeWriter == null)
		{
			nodeWriter = new NodeWriter(this, stream);
		}
		return new NodeRenderer(this);
	}
}
