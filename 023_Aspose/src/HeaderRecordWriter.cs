/*
 * Writes a header record: the base's shared fields first, then d() cast to uint, and always
 * reports success.
 */
using System.IO;

internal sealed class HeaderRecordWriter : BinaryRecord
{
	public HeaderRecordWriter()
	{
	}

	internal override bool WriteHeaderRecord(Record2 record, BinaryWriter writer)
	{
		BinaryRecord.d(record, writer);
		DH header = (DH)(object)record;
		writer.Write((uint)header.d());
		return true;
	}
}
