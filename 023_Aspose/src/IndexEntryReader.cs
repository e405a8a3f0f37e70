/*
 * Reads one 16-byte index entry as four little-endian unsigned 32-bit values, in this order: field
 * type, tag, count, offset.
 */
using System.IO;

internal sealed class IndexEntryReader : RecordReaderBase
{
	public IndexEntryReader()
	{
	}

	internal override Record4 ReadEntry(BinaryReader reader)
	{
		IndexEntry entry = new IndexEntry();
		entry.SetFieldType((FieldType)reader.ReadUInt32());
		entry.SetTag(reader.ReadUInt32());
		entry.SetCount(reader.ReadUInt32());
		entry.SetOffset(reader.ReadUInt32());
		return entry;
	}
}
