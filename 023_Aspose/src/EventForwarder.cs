/// <summary>
/// Visitor that passes every visited region to the record writer, together with the bit cursor
/// fixed at construction.
/// </summary>
internal sealed class EventForwarder : CoverageBase
{
	private readonly IRecordWriter writer;
	private readonly BitCursor cursor;

	public EventForwarder(IRecordWriter writer, BitCursor cursor)
	{
		this.writer = writer;
		this.cursor = cursor;
	}

	public void Visit(ImageRegion region)
	{
		this.writer.WriteRecord(region, this.cursor);
	}
}
