/// <summary>
/// Moves a CounterHolder2's counter between binary form and the element. WriteChunk reads an
/// unsigned 16-bit value into it, and WriteHeader writes it back with WriteWord. Any other element
/// type throws ArgumentException naming both types.
/// </summary>
internal sealed class XtmDataWriter : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		if (!(element is CounterHolder2 holder))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
		}
		holder.SetCounter(reader.ReadUInt16());
	}

	public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
	{
		CounterHolder2 holder;
		if (!(element is CounterHolder2 matched))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
		}
		holder = matched;
		writer.WriteWord(holder.GetCounter());
	}
}
