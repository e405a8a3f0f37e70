/*
 * Reads and writes a 24-bit count plus one flag byte for ClassRecordFlags elements. Any other
 * element type throws an ArgumentException that names both this writer's type and the element's
 * type.
 */
using System;

internal sealed class ValueWriter4 : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		ClassRecordFlags flags = element as ClassRecordFlags;
		if (flags != null)
		{
			byte flag;
			// ReadInt24 returns the 24-bit count and hands back the accompanying byte through
			// flag.
			flags.SetCount(reader.ReadInt24(out flag));
			flags.SetFlag(flag);
			return;
		}
		throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
	}

	public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
	{
		ClassRecordFlags flags = element as ClassRecordFlags;
		if (flags == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
		}
		writer.WriteColorWithAlpha(flags.GetCount(), flags.GetFlag());
	}
}
