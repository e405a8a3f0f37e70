/*
 * Reads a 16-bit value, a 16-bit count and then that many entries, each parsed by a new
 * EntryReader2.
 */
using System.IO;

internal sealed class TableReader3 : ReaderBase2
{
	internal override Record4 ReadTable(BinaryReader reader)
	{
		PaletteRecord record = new PaletteRecord();
		record.d(reader.ReadUInt16());
		// Any value other than 768 is used as an absolute position to seek to before the count is
		// read.
		if (record.d() != 768)
		{
			reader.BaseStream.Seek(record.d(), SeekOrigin.Begin);
		}
		record.v(reader.ReadUInt16());
		record.d(new TableEntry[record.v()]);
		for (int i = 0; i < record.v(); i++)
		{
			record.mgh()[i] = (TableEntry)new EntryReader2().ReadTable(reader);
		}
		return record;
	}
}
