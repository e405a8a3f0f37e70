/// <summary>
/// Moves one point between a ShapeReference and binary records: WriteChunk reads a point from the
/// reader and passes it to fgdn, and WriteHeader writes the value from fgdm with WritePointYX. Any
/// other Element5 type raises ArgumentException naming both this serializer and the given type.
/// </summary>
internal sealed class PathNodeSerializer : ChunkWriterBase
{
	/// <summary>Internal using only</summary>
	public override void WriteChunk(Element5 value, BinaryStreamReader2 drawparams, PositionedRecord matrix)
	{
		ShapeReference @string = value as ShapeReference;
		if (@string == null)
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + value.GetType().Name);
		@string.fgdn(drawparams.ReadPoint());
	}

	/// <summary>Internal using only</summary>
	public override void WriteHeader(Element5 value, BinaryRecordWriter7 buffer)
	{
		ShapeReference @string;
		if ((@string = value as ShapeReference) == null)
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + value.GetType().Name);
		buffer.WritePointYX(@string.fgdm());
	}
	public PathNodeSerializer()
	{}
}
