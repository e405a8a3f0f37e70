/*
 * Reads a 16-bit entity code and hands the rest of the read to the handler registered for that
 * code.
 */
using System;
using System.IO;

internal sealed class SectionReader : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		BinaryReader reader = new BinaryReader(stream);
		RecordBase3 section = new RecordBase3(record);
		// BinaryReader reads little-endian, so bytes 01 00 give code 1. These two bytes stay
		// consumed even when the read fails.
		ushort code = reader.ReadUInt16();
		if (Enum.IsDefined(typeof(EntityCodeKind), code))
		{
			section.SetHeader((EntityCodeKind)code);
		}
		else
		{
			// An undefined code fails before any handler runs, and the caller's record stays
			// unchanged.
			return false;
		}
		if (HandlerRegistry7.GetHandler(section.GetHeader()).TryRead(ref section, reader))
		{
			// The record is replaced only after the handler succeeds.
			record = section;
		}
		else
		{
			return false;
		}
		return true;
	}
}
