/// <summary>
/// Passes blocks on to a chunk writer. Once the current chunk holds 500 or more, it writes that
/// chunk to the target and starts a new one.
/// </summary>
internal sealed class BatchedWriter : IClipboardLoader
{
	private readonly ElementContext context;

	private readonly IClipboardLoader target;

	private ChunkWriter chunk;

	public BatchedWriter(ElementContext context, IClipboardLoader target)
	{
		this.context = context;
		this.target = target;
		chunk = new ChunkWriter(context);
	}

	public void Write2(BlockWriter block)
	{
		if (chunk.ChunkCount() >= 500)
		{
			Commit();
			chunk = new ChunkWriter(context);
		}

		chunk.Write2(block);
	}

	public void Flush()
	{
		chunk.Flush();
	}

	public void Commit()
	{
		chunk.WriteTo(target);
		chunk = null;
	}

	/// <summary>
	/// Markers are ignored.
	/// </summary>
	public void WriteMarker(IDataSource source)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IBinaryWriter GetCurrent()
	{
		return chunk.GetCurrent();
	}
}
