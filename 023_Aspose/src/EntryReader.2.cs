/*
 * Reads an extended record from a binary stream in a fixed order: a 32-bit kind, then a data
 * record, then a bounds record.
 */
using System.IO;

internal sealed class EntryReader : HeaderReaderBase2
{
	public EntryReader()
		: base()
	{
	}

	internal override Record2 ReadRecord(BinaryReader br)
	{
		ExtendedRecord record;
		record = new ExtendedRecord();
		record.oRiFd((RecordKind2)br.ReadUInt32());
		
		record.d((DataRecord)new DataRecordReader().YUqiFd(br));

		record.oRiFd((BoundsRecord)new ByteQuadReader().ReadEntry(br));

	return record;
	}
}
