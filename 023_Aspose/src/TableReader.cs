/*
 * Reads a table entry made of three UInt16 header values, then Size/2 entries parsed by
 * EntryReader, then a UInt16 terminator; a Size of 6 or 7 gives three entries.
 */
using System.IO;

internal sealed class TableReader : BinaryElementReader
{
	internal override Record ReadElement(BinaryReader reader)
	{
		TableEntry entry = new TableEntry();
		entry.Size(reader.ReadUInt16());
		entry.Kind(reader.ReadUInt16());
		entry.Version(reader.ReadUInt16());
		entry.Entries(new EntryData[entry.Size() / 2]);
		for (int i = 0; i < entry.Size() / 2; i++)
		{
			entry.Entries()[i] = (EntryData)(object)new EntryReader().ReadElement(reader);
		}
		entry.Terminator(reader.ReadUInt16());
		return entry;
	}
}
