/// <summary>
/// Moves a LevelHolder's level between binary form and the element. WriteChunk reads an unsigned
/// 16-bit value into it, and WriteHeader writes it back with WriteWord. Any other element type
/// throws ArgumentException naming both types.
/// </summary>
internal sealed class ZpaDataWriter : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		if (!(element is LevelHolder holder))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
		}
		holder.SetLevel(reader.ReadUInt16());
	}

	public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
	{
		LevelHolder holder;
		if (!(element is LevelHolder matched))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
		}
		holder = matched;
		writer.WriteWord(holder.GetLevel());
	}
}
