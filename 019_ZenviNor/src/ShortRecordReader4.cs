/*
 * Reads one unsigned 16-bit value as flags and replaces the caller's record with a FlagsRecord
 * wrapping the original.
 */
using System.IO;

internal sealed class ShortRecordReader4 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		FlagsRecord flagsRecord = new FlagsRecord(record);
		BinaryReader binaryReader = new BinaryReader(stream);
		flagsRecord.SetFlags(binaryReader.ReadUInt16());
		record = flagsRecord;
		return true;
	}
}
