/*
 * Reads two unsigned 32-bit integers in order into the first and second fields of a new
 * UIntPairRecord.
 */
using System.IO;

internal sealed class PairReader : EntryReaderBase
{
	internal override RecordBase7 ReadEntry(BinaryReader reader)
	{
		UIntPairRecord record = new UIntPairRecord();
		record.SetFirst(reader.ReadUInt32());
		record.SetSecond(reader.ReadUInt32());
		return record;
	}
}
