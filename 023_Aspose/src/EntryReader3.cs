/// <summary>
/// Reads a layout entry as two points, start then end, each read by a new PointReader, and tags it
/// with the kind given at construction.
/// </summary>
internal sealed class EntryReader3 : RecordReaderBase4
{
	private readonly LayoutEntryData.EntryKind kind;
	internal EntryReader3(LayoutEntryData.EntryKind kind)
	{
		this.kind = kind;
	}
	internal override Record3 ReadEntry(System.IO.BinaryReader reader)
	{
		LayoutEntryData entry = new LayoutEntryData();
		entry.SetStart((PointData)new PointReader().ReadEntry(reader));
		entry.SetEnd((PointData)new PointReader().ReadEntry(reader));
		entry.SetKind(this.kind);
		return entry;
	}
}
