/// <summary>
/// Writes a layout entry as its kind in an unsigned 32-bit value, followed by its start and end
/// points.
/// </summary>
internal sealed class LayoutWriter : RecordWriterBase2
{
	public LayoutWriter()
	{
	}
	internal override void WriteLayout(Record3 record, System.IO.BinaryWriter writer)
	{
		LayoutEntry entry = (LayoutEntry)record;
		writer.Write((uint)entry.GetKind());
		new EntryWriter2().WriteLayout(entry.GetStartPoint(), writer);
		new EntryWriter2().WriteLayout(entry.GetEndPoint(), writer);
	}
}
