/// <summary>
/// Moves an EncodingSettings2 to and from a binary stream in a fixed field order: a 32-bit source,
/// a 16-bit target, and eight Int16 values from width to quality, making 22 bytes. Bitmap info
/// follows through CommonSerializer. WriteChunk reads into the settings and WriteHeader writes them
/// out, so both methods must keep the same order. Any other element type throws an
/// ArgumentException that names both types.
/// </summary>
internal sealed class PropertyCodec2 : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		if (!(element is EncodingSettings2 settings))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
		}
		settings.SetSource((ColorIndex)reader.ReadInt32());
		settings.SetTarget((ChunkFlags)reader.ReadUInt16());
		settings.SetWidth(reader.ReadInt16());
		settings.SetHeight(reader.ReadInt16());
		settings.SetDepth(reader.ReadInt16());
		settings.SetStride(reader.ReadInt16());
		settings.SetOffset(reader.ReadInt16());
		settings.SetPadding(reader.ReadInt16());
		settings.SetChannels(reader.ReadInt16());
		settings.SetQuality(reader.ReadInt16());
		CommonSerializer.ReadBitmapInfo(settings.GetOptions(), reader, ChunkFlags.None, record.GetOffset());
	}

	public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
	{
		if (!(element is EncodingSettings2 settings))
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
		}
		writer.WriteInt32((int)settings.GetSource());
		writer.WriteWord((int)settings.GetTarget());
		writer.WriteInt16(settings.GetWidth());
		writer.WriteInt16(settings.GetHeight());
		writer.WriteInt16(settings.GetDepth());
		writer.WriteInt16(settings.GetStride());
		writer.WriteInt16(settings.GetOffset());
		writer.WriteInt16(settings.GetPadding());
		writer.WriteInt16(settings.GetChannels());
		writer.WriteInt16(settings.GetQuality());
		CommonSerializer.WriteBitmapInfo(settings.GetOptions(), writer);
	}
}
