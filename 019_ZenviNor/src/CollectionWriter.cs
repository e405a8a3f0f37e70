/*
 * Serializes a collection record as its header, its count, each entry through a pair writer, and
 * then its trailing data.
 */
using System.IO;

internal sealed class CollectionWriter : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
	{
		CollectionRecord collectionRecord = (CollectionRecord)record;
		writer.Write(collectionRecord.GetHeader());
		writer.Write(collectionRecord.GetCount());
		PairRecordWriter2 pairRecordWriter = new PairRecordWriter2();
		// The count written above comes from GetCount, not from counting these entries.
		foreach (ValuePair3 item in collectionRecord.GetEntries())
		{
			pairRecordWriter.WriteBinary(writer, item);
		}
		writer.Write(collectionRecord.GetData());
	}
}
