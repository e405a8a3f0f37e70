/// <summary>
/// Requires the element to be a PaletteIndexHolder and otherwise throws ArgumentException naming
/// both types. It subtracts 3 from the record's offset, passes the result to ReadUInt16Array when
/// positive and stores the returned values as indices. WriteHeader writes nothing.
/// </summary>
internal sealed class PayloadBlockReader : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		PaletteIndexHolder holder;

		if ((holder = element as PaletteIndexHolder) == null)
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) +
			                                   element.GetType().Name);
		}

		long len = record.GetOffset() - 3;
		if (len > 0)
		{
			holder.SetIndices(reader.ReadUInt16Array(len));
		}
	}

	public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
	{
	}
}
