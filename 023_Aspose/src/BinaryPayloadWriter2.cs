/// <summary>
/// Writes an offset record's payload as its X offset followed by its Y offset, through a
/// BinaryWriter on the stream, and reports success.
/// </summary>
internal sealed class BinaryPayloadWriter2 : ValueSerializer
{
	public BinaryPayloadWriter2()
	{
	}
	internal override bool WritePayload(RecordBase4 record, System.IO.Stream stream)
	{
		OffsetRecord offset = (OffsetRecord)record;
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
		writer.Write(offset.XOffset());
		writer.Write(offset.YOffset());
		return true;
	}
}
