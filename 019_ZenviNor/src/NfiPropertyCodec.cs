/*
 * Reads and writes a HandleHolder4's handle as a signed 16-bit integer and throws
 * ArgumentException for any other element type. On read, an unsigned 16-bit index follows only
 * when the record's offset exceeds 4; writing emits the handle alone.
 */
#nullable disable
using System;

internal sealed class NfiPropertyCodec : ChunkWriterBase
{
	public override void WriteChunk(Element5
		element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		if (element is not HandleHolder4 holder)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
		}
		holder.SetHandle((ColorValue2)reader.ReadInt16());
		if (record.GetOffset() > 4)
		{
			holder.SetIndex(reader.ReadUInt16());
		}
	}

	public override void WriteHeader(Element5
		element, BinaryRecordWriter7 writer)
	{
		if (element is not HandleHolder4 holder)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
		}
		writer.WriteInt16((short)holder.GetHandle());
	}
}
