/*
 * Writes EmfPlusRecord headers and payloads. WriteRecords takes the array in order, gets a
 * RecordHandler for each record's Type from RecordFactory.aojs and passes both to beki. Images are
 * not supported.
 */
using System;

using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

using System.IO;

internal sealed class EmfPlusRecordWriter : RecordWriterBase<EmfPlusRecord>
{
	public override int GetHeaderSize()
	{
		return 12;
	}

	public void WriteRecords(EmfPlusRecord[] records)
	{
		int index = 0;
		while (index < records.Length)
		{
			EmfPlusRecord record = records[index];
			RecordHandler handler = RecordFactory.aojs(record.Type);
			beki(handler, record);
			index++;
		}
	}

	protected override void WriteRecordHeader(BinaryWriter writer, EmfPlusRecord record)
	{
		writer.Write((short)record.Type);
		writer.Write(record.Flags);
		writer.Write(record.Size);
		writer.Write(record.DataSize);
	}

	protected override void SetRecordSizes(EmfPlusRecord record, int dataSize)
	{
		// Size includes the 12-byte header, so a 20-byte payload gives Size 32 and DataSize 20.
		record.Size = dataSize + GetHeaderSize();
		record.DataSize = dataSize;
	}

	protected override void WriteImage(MetaImage image)
	{
		throw new NotSupportedException();
	}
}
