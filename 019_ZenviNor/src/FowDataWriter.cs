/// <summary>
/// Moves a RecordHeader8 between binary form and its fields. WriteChunk reads a 24-bit version and
/// then two Int16 values into version, flags and reserved. WriteHeader writes them back in the same
/// order, using WriteColor for the version and then two WriteInt16 calls. Any other element type
/// throws ArgumentException naming both types.
/// </summary>
internal sealed class FowDataWriter : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		if (!(element is RecordHeader8 header))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
		}
		header.SetVersion(reader.ReadInt24());
		header.SetFlags(reader.ReadInt16());
		header.SetReserved(reader.ReadInt16());
	}

	public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
	{
		RecordHeader8 header;
		if (!(element is RecordHeader8 matched))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
		}
		header = matched;
		writer.WriteColor(header.GetVersion());
		writer.WriteInt16(header.GetFlags());
		writer.WriteInt16(header.GetReserved());
	}
}
